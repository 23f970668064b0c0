/*
 * Command built from a key and a delegate: Do hands its completion callback to that delegate,
 * which decides when, or whether, to call it.
 */
using System;

namespace Common
{
    public class CommandCallMethod : ICommand
    {
        public string CommandKey { get; set; }

        private Action<Action> action = new Action<Action>((Action a) => { }); 

        public CommandCallMethod(string key, Action<Action> ac)
        {
            CommandKey = key;
            action = ac;
        }

        public void Do(Action callback)
        {
            action.Invoke(callback);
        }

        public void DBG()
        {

        }
    }
}
