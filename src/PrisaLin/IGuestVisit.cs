/*
 * Guest visit flow: it loads from IPlayerData, then Start runs it. BeginTask, FinishTask and the
 * string TaskProgressChanged report the lifecycle of a Task, and OnStartTaskClick is the button
 * entry point.
 */
using System;

namespace PrisaLin
{
    public interface IGuestVisit
    {
        event EventHandler<EventArgsGeneric<Task>> BeginTask;
        event EventHandler<EventArgsGeneric<Task>> FinishTask;
        event EventHandler<EventArgsGeneric<string>> TaskProgressChanged;
        event EventHandler VipHasTask;
        bool IsActiveTask { get; }

        bool IsActiveButton { get; }

        void Load(IPlayerData data);

        void Start();

        void OnStartTaskClick();
    }
}
