/*
 * Save manager that raises BeforeSaving and AfterSaving. It can pause and resume, and Save takes
 * force and fromQuit flags that both default to false.
 */
using System;
namespace PrisaLin
{
    public interface ISaveManager
    {
        event EventHandler<EventArgs> BeforeSaving;
        event EventHandler<EventArgs> AfterSaving;

        void Pause();

        void Resume();

        void Save(bool force = false, bool fromQuit = false);

        void Clean();
    }
}
