/*
 * Accepts player events by type, with an optional double count, and exposes PlayerEvent carrying
 * the type and a double.
 */
using System;

namespace PrisaLin
{
    public interface IPlayerEventsListener
    {
        event EventHandler<EventArgsGeneric<TypeOfPlayerEvent, double>> PlayerEvent;

        void SetPlayerEvent(TypeOfPlayerEvent eventName, double count);
        void SetPlayerEvent(TypeOfPlayerEvent eventName);
    }
}
