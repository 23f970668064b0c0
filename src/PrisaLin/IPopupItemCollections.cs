/*
 * Collection of list item mediators that can be added, removed or cleared.
 */
namespace PrisaLin
{
    public interface IPopupItemCollections
    {
        void AddItem(IListItemMediator item);
        void RemoveItem(IListItemMediator item);
        void Clear();
    }
}
