/*
 * Opens and closes windows. A non-modal request builds the window through the factory at once; a
 * modal request is queued in the command processor as a Popup command named after the window type,
 * and a second request for a type already queued is dropped. When the command runs, it builds the
 * window and, if that window is modal, holds back the command's completion callback until
 * BeforeCloseWindow fires for a window of the same type. CloseWindow raises BeforeCloseWindow
 * before closing, which is what ends a waiting modal command.
 */
using System;
using Zenject;

namespace PrisaLin
{
    public class WindowsManager : IWindowsManager
    {
        public event EventHandler<EventArgsGeneric<IWindow>> BeforeCloseWindow;
        public event EventHandler<EventArgsGeneric<LogicAtomWindow>> BeforeOpenWindow;

        private bool isOpenModal = false;
        private readonly Common.ICommandProcessor _commandProcessor;
        private readonly WndFactory _factory;
        private readonly IPlayerEventsListener _playerEventListener;

        [Inject]
        public WindowsManager(Common.ICommandProcessor commandProcessor, WndFactory factory,
            IPlayerEventsListener playerEventListener)
        {
            _commandProcessor = commandProcessor;
            _factory = factory;
            _playerEventListener = playerEventListener;
        }

        /// <summary>
        /// Reports whether a modal request is pending or showing.
        /// </summary>
        public bool IsActiveModal()
        {
            return isOpenModal;
        }

        public void CreateWindow(LogicAtomWindow windowType, bool isModal = false, Action<IWindow> callbackDone = null, params object[] args)
        {
            // The flag only goes from false to true here; it is cleared when a queued modal window
            // closes, or when the queued window turns out not to be modal.
            if (!isOpenModal) {
                isOpenModal = isModal;
            }

            if (!isModal)
            {
                OnBeforeOpenWindow(windowType);
                IWindow window = _factory.Create(windowType, args);

                // Non-modal windows raise BeforeOpenWindow before creation and popup_shown after
                // it; the queued path raises popup_shown first.
                _playerEventListener.SetPlayerEvent(TypeOfPlayerEvent.popup_shown);

                if (callbackDone != null)
                {
                    callbackDone(window);
                }
            }
            else
            {
                // A dropped duplicate never creates a window and never calls its callbackDone.
                if (_commandProcessor.ContainsCommand(Common.TypeOfCommand.Popup, windowType.ToString()))
                {
                    return;
                }
                _commandProcessor.AddCommand(Common.TypeOfCommand.Popup, new Common.CommandCallMethod(windowType.ToString(),
                    callbackWndDone =>
                {
                    _playerEventListener.SetPlayerEvent(TypeOfPlayerEvent.popup_shown);
                    OnBeforeOpenWindow(windowType);
                    IWindow window = _factory.Create(windowType, args);
                    // The created window's own IsModal decides whether to wait, not the isModal
                    // argument.
                    if (window.IsModal)
                    {
                        // The handler unsubscribes itself when its window closes, so it runs only
                        // once.
                        EventHandler<EventArgsGeneric<IWindow>> onClose = null;
                        onClose = (obj, arg) =>
                        {
                            // Windows are matched by type, so closing any window of the same type
                            // ends the wait.
                            if (window.TypeWindow == arg.SomeObject.TypeWindow)
                            {
                                BeforeCloseWindow -= onClose;
                                _playerEventListener.SetPlayerEvent(TypeOfPlayerEvent.close_menu);
                                isOpenModal = false;
                                callbackWndDone();
                            }
                        };
                        BeforeCloseWindow += onClose;
                    }
                    else
                    {
                        isOpenModal = false;
                        callbackWndDone();
                    }
                    // callbackDone runs right after creation, before any wait for the close.
                    if (callbackDone != null)
                    {
                        callbackDone(window);
                    }
                }));
            }

        }

        public void CloseWindow(IWindow window)
        {
            // Handlers run while the window is still open, before Close.
            OnBeforeCloseWindow(window);
            window.Close();
        }

        protected virtual void OnBeforeCloseWindow(IWindow window)
        {
            // The delegate is copied first; an onClose handler that unsubscribes itself during the
            // call does not change the list being invoked.
            var handler = BeforeCloseWindow;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<IWindow>(window));
            }
        }

        protected virtual void OnBeforeOpenWindow(LogicAtomWindow windowType)
        {
            var handler = BeforeOpenWindow;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<LogicAtomWindow>(windowType));
            }
        }
    }
}
