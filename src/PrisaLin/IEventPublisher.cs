/*
 * Generic source that raises Changed with a payload of type T wrapped in EventArgsGeneric.
 */
using System;

namespace PrisaLin
{
    public interface IEventPublisher<T>
    {
        event EventHandler<EventArgsGeneric<T>> Changed;
    }
}
