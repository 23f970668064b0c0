/*
 * Show takes a message string, and ShowMessage carries a string to subscribers.
 */
using System;

namespace PrisaLin
{
    public interface IMessagePanelMediator
    {
        event EventHandler<EventArgsGeneric<string>> ShowMessage;
        void Show(string message);
    }
}
