/*
 * Mediator for a modal message popup with one button. The constructor loads the MessagePopup view
 * from the prefab named after the given window type. When the view is ready, Initialize binds the
 * button to close this window and shows the stored message.
 */
namespace PrisaLin
{
    using UnityEngine;

    public class MessagePopupMediator : Window
    {
        private string _message;

        private IMessagePopup _messagePopup;

        private readonly Common.IResourcesManager _resourcesManager;

        private readonly IWindowsManager _windowsManager;

        private readonly Common.IPoolManager _poolManager;

        public MessagePopupMediator(Common.IResourcesManager resourcesManager, IWindowsManager windowsManager, Common.IPoolManager poolManager, LogicAtomWindow windowType, string message)
        {
            this._resourcesManager = resourcesManager;
            this._windowsManager = windowsManager;
            this._poolManager = poolManager;
            this._message = message;

            // The prefab comes from windowType, while TypeWindow always reports MessagePopupGreen,
            // whatever type was loaded.
            this.CreateView<MessagePopup>(windowType.ToString(), GuiLayer.POST, (wnd) =>
            {
                this._messagePopup = wnd;
                this.Initialize();
            });
        }

        public override bool IsModal
        {
            get
            {
                return true;
            }
        }

        public override LogicAtomWindow TypeWindow
        {
            get
            {
                return LogicAtomWindow.MessagePopupGreen;
            }
        }

        protected override Common.IResourcesManager _ResourcesManager
        {
            get { return this._resourcesManager; }
        }

        private void Initialize()
        {
            var binder = this._poolManager.Create<Common.Binder<LogicAtomEnumMessagePopup>>();
            this._messagePopup.SetDependencies(binder);
            // The check always returns true, so every button press closes the window through the
            // windows manager.
            binder.BindAction(LogicAtomEnumMessagePopup.Button, (name, buttonName, args) => { return true; }, () =>
            {
                this._windowsManager.CloseWindow(this);
            });
            this._messagePopup.SetText(this._message);
        }
    }
}
