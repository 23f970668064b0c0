/*
 * Generic source that raises ItemChanged with a payload of type T.
 */
using System;

namespace PrisaLin
{
    public interface IItemChanged<T>
    {
        event EventHandler<EventArgsGeneric<T>> ItemChanged;
    }
}
