/*
 * Window manager contract creating windows by LogicAtomWindow type, optionally modal with a done
 * callback and extra arguments, closing them, and reporting an active modal.
 */
using Common;
using System;

namespace PrisaLin
{
    public interface IWindowsManager
    {
		event EventHandler<EventArgsGeneric<IWindow>> BeforeCloseWindow;
		event EventHandler<EventArgsGeneric<LogicAtomWindow>> BeforeOpenWindow;
		void CloseWindow(IWindow popup);
        void CreateWindow(LogicAtomWindow windowType, bool isModal = false, Action<IWindow> callbackDone = null, params object[] args);
		bool IsActiveModal ();
    }
}
