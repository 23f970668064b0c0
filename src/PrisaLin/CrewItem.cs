/*
 * A scroll list item that only keeps the model handed to Initialize.
 */
namespace PrisaLin
{
	public class CrewItem : IBaseItem
	{
		private IBaseScrollItemModel model;

		public IBaseScrollItemModel Model
		{
			get
			{
				return model;
			}
		}

		public void Initialize(IBaseScrollItemModel _model)
		{
			model = _model;
		}
	}
}
