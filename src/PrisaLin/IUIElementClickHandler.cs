namespace PrisaLin
{
	/// <summary>
	/// For an element named MapButton, pass Map.
	/// </summary>
	public interface IUIElementClickHandler
	{
		// Имя элемента должно соответстповать названию БЕЗ слова Button
		bool IsPossibleClickByElement(string name);
	}
}
