/*
 * Finds the scene's MessagePanel, gives it the message panel mediator and then continues
 * synchronously.
 */
using Common;
using Zenject;

namespace PrisaLin
{
    public class InitMessagepanelCommand : Command
    {
        private readonly IMessagePanelMediator _messagePanelMediator;

        public InitMessagepanelCommand(IMessagePanelMediator messagePanelMediator)
        {
            _messagePanelMediator = messagePanelMediator;
        }

        public override void Do(System.Action callback)
        {
            // The panel is used without a null check, so the scene must contain a MessagePanel.
            var messagePanel = UnityEngine.GameObject.FindObjectOfType<MessagePanel>();
            messagePanel.SetDependencies(_messagePanelMediator);
            callback();
        }
    }
}
