/*
 * Message panel wired to an IMessagePanelMediator as its only dependency.
 */
using Common;


namespace PrisaLin
{
    public interface IMessagePanel
    {
        void SetDependencies(IMessagePanelMediator messagePanelMediator);
    }
}
