/*
 * Timer registry contract keyed by TimerKey: add, look up, remove, pause and resume one or all
 * timers, and clear.
 */
using System;

namespace PrisaLin
{
    public interface ITimersManager
    {
        void RemoveTimer(TimerKey tk, Action onRemoved = null);
        void AddTimer(Timer timer, Action onTimerAdded = null);
        Timer GetTimer(TimerKey key);
        void Pause(TimerKey key);
        void Resume(TimerKey key);
        void Pause();
        void Resume();
        void Clear();
    }
}
