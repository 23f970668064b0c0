/*
 * Base controller that lets subclasses raise EventFromController with any object payload wrapped
 * in EventArgsGeneric.
 */
using System;

namespace Common
{
    public class Controller : IController
    {
        public event EventHandler<EventArgsGeneric<object>> EventFromController;

        protected virtual void OnDoEvent(object prm)
        {
            // Copying to a local first keeps the null check and the call on the same delegate if a
            // subscriber detaches in between.
            var handler = EventFromController;
            if (handler != null) handler(this, new EventArgsGeneric<object>(prm));
        }
    }
}
