/*
 * Base command whose key is the runtime class name; the setter discards writes, and the default Do
 * never invokes its callback.
 */
using System;

namespace Common
{
    public abstract class Command : ICommand
    {
        public string CommandKey
        {
            get { return GetType().Name; }
            set { }
        }

        protected Command()
        {
        }

        public virtual  void Do(Action callback)
        {
        }
    }
}
