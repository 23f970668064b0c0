/*
 * Relays player events with a count to subscribers of PlayerEvent. Callers report through either
 * SetPlayerEvent overload, and both go through OnPlayerEvent.
 */
using System;
using UnityEngine;


namespace PrisaLin
{
    public class PlayerEventsListener : IPlayerEventsListener
    {
        public event EventHandler<EventArgsGeneric<TypeOfPlayerEvent, double>> PlayerEvent;

        public PlayerEventsListener()
        {
        }

        public void SetPlayerEvent(TypeOfPlayerEvent eventName, double count)
        {
            OnPlayerEvent(eventName, count);
        }

        public void SetPlayerEvent(TypeOfPlayerEvent eventName)
        {
            // The count-less overload reports a count of 1.
            OnPlayerEvent(eventName, 1);
        }

        protected virtual void OnPlayerEvent(TypeOfPlayerEvent eventName, double count)
        {
            // Copies the delegate to a local first, so a concurrent unsubscribe cannot null it
            // between the check and the call.
            var handler = PlayerEvent;
            if (handler != null)
                handler(this, new EventArgsGeneric<TypeOfPlayerEvent, double>(eventName, count));
        }
    }
}
