/*
 * Main menu: it toggles MenuButtons, sets enabling through a string predicate or a flag, and shows
 * a task text.
 */
using System;

namespace PrisaLin
{
    public interface IMainMenu
    {
        void ShowElement(MenuButtons elemrnt, bool show);

        void EnabledChanged(Func<string, bool> func);

        void SetEnable(bool enabled);

        void SetTask(string taskDesc);
    }
}
