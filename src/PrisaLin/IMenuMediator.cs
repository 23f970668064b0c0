/*
 * Window mediator that opens and closes windows by LogicAtomWindow or by instance. It raises
 * Before and After events for both opening and closing, plus OpenWindowEvent with TrackData, which
 * GameAnalitics can receive.
 */
using System;

namespace PrisaLin
{
    public interface IMenuMediator
    {
        event EventHandler<EventArgsGeneric<TrackData>> OpenWindowEvent;
        event EventHandler<EventArgsGeneric<LogicAtomWindow>> BeforeOpenWindow;
        event EventHandler<EventArgsGeneric<LogicAtomWindow>> AfterOpenWindow;
        event EventHandler<EventArgsGeneric<LogicAtomWindow>> BeforeCloseWindow;
        event EventHandler<EventArgsGeneric<LogicAtomWindow>> AfterCloseWindow;

        IGameAnalytics GameAnalitics { get; set; }
        void CloseWindow(IWindow window);
        void CloseWindow(LogicAtomWindow typeWindow);
        void Open(LogicAtomWindow typeWindow);
    }
}
