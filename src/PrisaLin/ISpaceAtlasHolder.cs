/*
 * Holder contract with a readable and writable atlas property.
 */
namespace PrisaLin
{
	public interface ISpaceAtlasHolder
	{
		IGXAtlas atlas { get; set;}
	}
}
