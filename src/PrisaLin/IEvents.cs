/*
 * Queue of ICommand events that can be appended or pushed to the front, looked up by name and
 * paused, and that reports whether combat is blocked.
 */
using Common;
using System;

namespace PrisaLin
{
    public interface IEvents
    {
        bool IsPause { get; set; }

        bool HasEvent(string name);
        void AddEvent(ICommand cmd);
        void AddEventToFirst(ICommand cmd);
        bool BlocksCombat();
        void EnabledChanged(Func<string, bool> enabledFunc);
        void SetEnabled(bool enabled);
    }
}
