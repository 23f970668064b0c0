/*
 * Mediator for the modal achievements list window. The constructor stores the services and asks
 * CreateView for the AchievementsListPopup view. When the view arrives, a pooled binder links the
 * popup's close button to OnCloseClick, which closes this window through the windows manager.
 */
using System;
using Common;


namespace PrisaLin
{   
    public class AchievementsMediator : Window
    {
        private readonly IResourcesManager _resourcesManager;
        private readonly IWindowsManager _windowsManager;
        private readonly IConfigs _configs;
        private readonly IAchievements _taskOwner;
        private readonly IPlayerWallet _playerWallet;
		private readonly IPoolManager _poolManager;
        public AchievementsMediator(LogicAtomWindow typeWindow, IResourcesManager resourcesManager, IConfigs configs, IWindowsManager windowsManager, IAchievements taskOwner, IPlayerWallet playerWallet, IPoolManager poolManager)
        {
            _resourcesManager = resourcesManager;
            _windowsManager = windowsManager;
            _configs = configs;
            _taskOwner = taskOwner;
            _playerWallet = playerWallet;
			_poolManager = poolManager;
            // The dependencies and binder bindings are set before Show, because Show fills the
            // list from the services passed here.
            this.CreateView(typeWindow.ToString(), GuiLayer.POST, (AchievementsListPopup popup) =>
            {
				Binder<LogicAtomAchievement> binder = poolManager.Create<Binder<LogicAtomAchievement>>();
                popup.SetDependencies(binder, windowsManager, taskOwner, playerWallet, _configs);
                binder.BindAction(LogicAtomAchievement.Close, IsPossibleClose, OnCloseClick);
                popup.Show();
            });
        }

        public override bool IsModal
        {
            get { return true; }
        }
        public override LogicAtomWindow TypeWindow
        {
            get { return LogicAtomWindow.AchievementsListPopup; }
        }

        protected override IResourcesManager _ResourcesManager
        {
            get { return _resourcesManager; }
        }

        private void OnCloseClick()
        {
            _windowsManager.CloseWindow(this);
        }

        /// <summary>
        /// Closing is never blocked: the check accepts every request.
        /// </summary>
        private bool IsPossibleClose(string elementName, string buttonName, Action<object[]> args)
        {
            return true;
        }

    }
}
