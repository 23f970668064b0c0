/*
 * A step that opens a BubbleVip window showing its data's param and text. It finishes only when a
 * BubbleVip window is about to close.
 */
using Common;

namespace PrisaLin
{
    public class ShowMessageTutorialStep : BaseTutorialStep
    {
        private readonly IPlayerEventsListener _playerEventsListener;
        private readonly IResourcesManager _resourcesManager;

        public ShowMessageTutorialStep(IWindowsManager windowsManager, IPlayerEventsListener playerEventsListener)
        {
            _PopupManager = windowsManager;
            _playerEventsListener = playerEventsListener;
        }

        void OnCloseMessage(object sender, EventArgsGeneric<IWindow> e)
        {
            // Other window types closing are ignored, and the step stays active until a BubbleVip
            // closes.
            if (e.SomeObject.TypeWindow == LogicAtomWindow.BubbleVip)
            {
                _PopupManager.BeforeCloseWindow -= OnCloseMessage;
                OnFinishStep();
            }
        }

        public override void Start()
        {
            base.Start();
            _PopupManager.CreateWindow(LogicAtomWindow.BubbleVip, false, wnd =>
            {
                // The close handler is attached only once the window exists. It removes itself on
                // the first BubbleVip close, so the step finishes only once.
                _PopupManager.BeforeCloseWindow += OnCloseMessage;
                var msg = (IWindowContent)wnd;
                msg.ShowContent(data.param, false, data.text, null, null, "tutorial_next_step");
            });

        }
    }
}
