/*
 * Raises MultiplierChanged carrying an int multiplier.
 */
using System;

namespace PrisaLin
{
    public interface IMultiplierEvent
    {
        event EventHandler<EventArgsGeneric<int>> MultiplierChanged;
    }
}
