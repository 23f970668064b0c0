/*
 * Opens the investments list as a modal window: the constructor takes the cached view for its
 * window type, activates it, registers it as this window's view and hands the popup the owners and
 * services it needs. Initialize then passes all configured investments to the popup as a list of
 * purchasable process data. Closing runs the base window close before the popup's own.
 */
using System.Collections.Generic;

namespace PrisaLin
{
    public class InvestmentMediator : Window
    {
        private IBusinessListInvestmentsPopup _businessListInvestmentsPopup;
        private readonly Common.IResourcesManager _resourcesManager;
        private readonly IWindowsManager _windowsManager;
        private readonly IProcessOwner _processOwner;
        private readonly IPlayerWallet _playerWallet;
        private readonly ICrewMembersOwner _crewOwner;
        private readonly IPlayerData _playerData;
        private readonly IPlayerEventsListener _playerEventsListener;
        private readonly ITutorial _tutorial;
        private readonly ICalculateRevenuePerTime _calculateRevenuePerTime;
        private readonly IUpgadesOwner _upgradesOwner;
        private readonly IConfigs _configs;
        private readonly IUIElementClickHandler _uiClickHandler;
        private readonly IMenuWindowsCache _menuWindowsCache;

        public InvestmentMediator(LogicAtomWindow typeWindow, IMenuMediator openMenuWindowHandler, Common.IResourcesManager resourcesManager,
            IWindowsManager windowsManager, IProcessOwner processOwner, IPlayerWallet playerWallet, ICrewMembersOwner crewOwner,
            IPlayerData playerData, IPlayerEventsListener playerEventsListener, ITutorial tutorial,
            ICalculateRevenuePerTime calculateRevenuePerTime, IUpgadesOwner upgradesOwner,
            IConfigs configs, IUIElementClickHandler uiClickHandler, IMenuWindowsCache menuWindowsCache)
        {
            _resourcesManager = resourcesManager;
            _windowsManager = windowsManager;
            _processOwner = processOwner;
            _playerWallet = playerWallet;
            _crewOwner = crewOwner;
            _playerData = playerData;
            _playerEventsListener = playerEventsListener;
            _tutorial = tutorial;
            _calculateRevenuePerTime = calculateRevenuePerTime;
            _upgradesOwner = upgradesOwner;
            _configs = configs;
            _uiClickHandler = uiClickHandler;
            _menuWindowsCache = menuWindowsCache;

            // The view comes from the menu cache rather than being created, so it is shown by
            // activating it.
            UnityEngine.GameObject view = _menuWindowsCache.GetWindowFromCache(typeWindow);
            view.SetActive(true);
            var component = view.GetComponent<BusinessListInvestmentsPopup>();
            SetView(component);
            _businessListInvestmentsPopup = component;
            _businessListInvestmentsPopup.SetDependencies(_resourcesManager, _windowsManager,
                _processOwner, _playerWallet, _crewOwner, _playerData, _playerEventsListener,
                _tutorial, _calculateRevenuePerTime, _upgradesOwner, _configs, _uiClickHandler);
            Initialize();
        }

        /// <summary>
        /// Being modal makes WindowsManager hold the popup command open until this window is
        /// closed.
        /// </summary>
        public override bool IsModal { get { return true; } }

        /// <summary>
        /// Reports a fixed type whatever typeWindow was passed to the constructor; WindowsManager
        /// matches on this type when the window closes.
        /// </summary>
        public override LogicAtomWindow TypeWindow
        {
            get
            {
                return LogicAtomWindow.BusinessListInvestmentsPopup;
            }
        }

        protected override Common.IResourcesManager _ResourcesManager { get { return _resourcesManager; } }

        private void Initialize()
        {
            var investmentsData = _configs.Investments;
            List<PayProcessData> processDatas = new List<PayProcessData>();
            // Each investment entry is added as PayProcessData in config order; an empty config
            // gives the popup an empty list.
            foreach(var investmentData in investmentsData)
            {
                processDatas.Add(investmentData);
            }
            _businessListInvestmentsPopup.Initialize(processDatas);
        }

        public override void Close()
        {
            base.Close();
            _businessListInvestmentsPopup.Close();
        }
    }
}
