/*
 * Relays Show calls to ShowMessage subscribers, wrapping the string in EventArgsGeneric; with no
 * subscribers the message is discarded.
 */
namespace PrisaLin
{
    using System;
    
    public class MessagePanelMediator : IMessagePanelMediator
    {
        public event EventHandler<EventArgsGeneric<string>> ShowMessage;
        
        public void Show(string message)
        {
            if (this.ShowMessage != null)
            {
                this.ShowMessage(this, new EventArgsGeneric<string>(message));
            }
        }
    }
}
