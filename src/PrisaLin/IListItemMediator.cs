/*
 * Item mediator that can be destroyed and attached to an IMenuMediator.
 */
namespace PrisaLin
{
    public interface IListItemMediator
    {
        void Destroy();
        void SetMenuMediator(IMenuMediator menuMediator);
    }
}
