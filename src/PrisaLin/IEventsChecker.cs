/*
 * Raises GameEvent carrying a GameEventType value to subscribers.
 */
using System;

namespace PrisaLin
{
    public interface IEventsChecker
    {
        event EventHandler<EventArgsGeneric<GameEventType>> GameEvent;
    }
}
