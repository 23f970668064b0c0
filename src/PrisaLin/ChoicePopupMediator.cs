/*
 * Window mediator for the choice popup. It loads the ChoicePopup view named after the window type
 * on the POST layer. Once the view is ready, it binds the three buttons to IRedAlert selections 0,
 * 1 and 2, and fills the title and labels from IRedAlert. Each choice reports the selection and
 * then closes this modal window through the windows manager.
 */
using Common;

namespace PrisaLin
{
	public class ChoicePopupMediator : Window
	{
		private readonly IResourcesManager _resourcesManager;
		private readonly IRedAlert _redAlert;
        private readonly IWindowsManager _windowManager;
        private readonly IPoolManager _poolManager;
        private IChoicePopup _choicePopup;

		public ChoicePopupMediator( IWindowsManager windowManager, 
			                       IResourcesManager resourcesManager, 
			                       IRedAlert redAlert, LogicAtomWindow windowtype,
                                   IPoolManager poolManager)
		{
            _windowManager = windowManager;
			_resourcesManager = resourcesManager;
			_redAlert = redAlert;
			_poolManager = poolManager;
			// Initialize runs inside the creation callback, because _choicePopup is only set once
			// the view exists. It must not be used before that.
			CreateView<ChoicePopup>( windowtype.ToString(), GuiLayer.POST, ( wnd ) =>
				{
					_choicePopup = wnd;
					Initialize();
				});
		}

		public override bool IsModal
		{
			get { return true; }
		}

		public override LogicAtomWindow TypeWindow
		{
			get
			{
				return LogicAtomWindow.ChoicePopup;
			}
		}

		protected override IResourcesManager _ResourcesManager
		{
			get { return _resourcesManager; }
		}

		private void Initialize()
        {
            IBinder<LogicAtomEnumRedAlert> binder = _poolManager.Create<Binder<LogicAtomEnumRedAlert>>();
            _choicePopup.SetDependencies(binder);
            binder.BindAction(LogicAtomEnumRedAlert.Button_1, IsValidArgs, OnPlayerselect1);
            binder.BindAction(LogicAtomEnumRedAlert.Button_2, IsValidArgs, OnPlayerselect2);
            binder.BindAction(LogicAtomEnumRedAlert.Button_3, IsValidArgs, OnPlayerselect3);
            _choicePopup.SetTitle(_redAlert.GetWindowTitle());
            _choicePopup.SetButtonsText(_redAlert.GetButtonTexts());
        }

        /// <summary>
        /// Every click is accepted, whatever its arguments.
        /// </summary>
        private bool IsValidArgs(string nameElement, string buttonName, System.Action<object[]> args)
        {
            return true;
        }

        /// <summary>
        /// The selection index is zero-based, so Button_1 reports 0. The selection is reported
        /// before the window is closed.
        /// </summary>
        private void OnPlayerselect1()
        {
            _redAlert.OnSelect(0);
            _windowManager.CloseWindow(this);
        }

        private void OnPlayerselect2()
        {
            _redAlert.OnSelect(1);
            _windowManager.CloseWindow(this);
        }

        private void OnPlayerselect3()
        {
            _redAlert.OnSelect(2);
            _windowManager.CloseWindow(this);
        }
	}
}
