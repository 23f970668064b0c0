/*
 * Receives the IListItemMediator that drives the implementing item.
 */
namespace PrisaLin
{
    public interface IListItemMediatorDependency
    {
        void SetDependency(IListItemMediator item);
    }
}
