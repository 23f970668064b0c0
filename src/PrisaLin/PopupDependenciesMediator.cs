namespace PrisaLin
{
    /// <summary>
    /// Modal window for a popup view that takes its services from a PopupDataContext
    /// (IPopupDependencies): the view is created on the POST layer and handed the context given to
    /// CreateWindow. Closing the view closes the window.
    /// </summary>
    public class PopupDependenciesMediator<T> : Window where T : BaseView, IPopupDependencies
    {
        private readonly LogicAtomWindow _windowType;

        private readonly Common.IResourcesManager _resourcesManager;

        private readonly T _popup;

        public PopupDependenciesMediator(LogicAtomWindow windowType, Common.IResourcesManager resourcesManager, IWindowsManager windowsManager, PopupDataContext context)
        {
            this._windowType = windowType;
            this._resourcesManager = resourcesManager;

            this._popup = UnityUtils.CreateWindow<T>(GuiLayer.POST);
            this.SetView(this._popup);
            this._popup.OnWindowClose = () => windowsManager.CloseWindow(this);
            this._popup.SetDependencies(windowsManager, context);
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
                return this._windowType;
            }
        }

        protected override Common.IResourcesManager _ResourcesManager
        {
            get { return this._resourcesManager; }
        }

        /// <summary>
        /// The view may be closing itself already, so its close hook is dropped first.
        /// </summary>
        public override void Close()
        {
            this._popup.OnWindowClose = null;
            base.Close();
        }
    }
}
