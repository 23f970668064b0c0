// Contract of an item in a scroll list (CrewItem, LogItem): it holds the item's model.
namespace PrisaLin
{
    public interface IBaseItem
    {
        IBaseScrollItemModel Model { get; }
    }
}
