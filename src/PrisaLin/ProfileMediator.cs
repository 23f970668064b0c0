/*
 * Mediator for the modal profile window. The constructor stores its services and asks the base
 * Window to load the ProfilePopup view on the PREV layer, from the prefab named after typeWindow.
 * When the view is ready, it receives every service plus this mediator through SetDependencies, so
 * the popup drives its own content. Initialize then runs, but it has no body. TypeWindow always
 * reports ProfilePopup, whatever type was used to load the prefab.
 */
namespace PrisaLin
{
    using UnityEngine;

    public class ProfileMediator : Window
    {      
        private readonly Common.IResourcesManager _resourcesManager;

        private readonly IBackendService _backendService;

        private readonly IPlayerData _playerData;

        private readonly IPlayerEventsListener _playerEventsListener;

        private readonly IPlayerWallet _playerWallet;

		private readonly IFacebookController _facebookController;

		private readonly IStatisticsManager _statisticsManager;

        private readonly IWindowsManager _windowsManager;

		private readonly ICalculateIndexStar _calculateIndexStar;


        public ProfileMediator(LogicAtomWindow typeWindow, Common.IResourcesManager resourcesManager, IBackendService backendService, IPlayerData playerData,
								IPlayerEventsListener playerEventsListener, IPlayerWallet playerWallet, IFacebookController facebookController, 
								IStatisticsManager statisticsManager, IWindowsManager windowsManager, ICalculateIndexStar calculateIndexStar)
        {
            this._resourcesManager = resourcesManager;
            this._backendService = backendService;
            this._playerData = playerData;
            this._playerEventsListener = playerEventsListener;
			this._playerWallet = playerWallet;
			this._facebookController = facebookController;
			this._statisticsManager = statisticsManager;
            this._windowsManager = windowsManager;
			this._calculateIndexStar = calculateIndexStar;

            // The prefab name comes from typeWindow, while TypeWindow returns ProfilePopup
            // regardless.
            this.CreateView<ProfilePopup>(typeWindow.ToString(), GuiLayer.PREV, (popup) => 
            {
                // This mediator is passed along with the services, so the popup can reach its
                // owning window.
                popup.SetDependencies(this._resourcesManager, this._backendService, this._playerData, this._playerEventsListener, 
									this._playerWallet,this._facebookController, this._statisticsManager, this, this._windowsManager, 
									this._calculateIndexStar);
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
                return LogicAtomWindow.ProfilePopup;
            }
        }

        protected override Common.IResourcesManager _ResourcesManager
        {
            get { return this._resourcesManager; }
        }

        private void Initialize()
        {
        }
    }
}
