/*
 * Game loop started by Run and halted by Stop, raising Tick and TickFixed to its subscribers.
 */
using System;

namespace PrisaLin
{
    public interface IGalacticGameLoop
    {

        event EventHandler<EventArgs> TickFixed;
        event EventHandler<EventArgs> Tick;

        void Run();
        void Stop();
    }
}
