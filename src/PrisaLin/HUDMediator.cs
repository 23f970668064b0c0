/*
 * Connects game systems to the HUD window. The constructor stores the injected services and then
 * calls Initialize. Initialize subscribes to window, revenue, travel, wallet, offline-revenue,
 * click, player and boss-battle events, creates the HUD, binds its buttons to permission checks
 * and actions, and starts a reward-ad timer. Most handlers pass event values straight to the HUD.
 * The ad cycle works like this: when the timer elapses, the ad button appears and the boosts panel
 * moves; pressing the button re-arms the timer with a new random interval, hides the button and
 * opens the ad popup. Offline revenue is held until the player accepts it with the Acc button.
 */
using System;
using Zenject;
using Random = UnityEngine.Random;

namespace PrisaLin
{
    public class HUDMediator : Window, IHUDMediator
    {
        /// <summary>
        /// One timer is reused for every ad cycle; OnAdButton changes its interval and adds it to
        /// the timer manager again.
        /// </summary>
        private Timer _timer;
        private readonly IWindowsManager _popupsManager;
        private readonly IPlayerEventsListener _playerEventsListener;
        private readonly IPlayerWallet _playerWallet;
        private readonly IProcessOwner _processOwner;
        private readonly IBoostsOwner _boostsOwner;
        private readonly ITravelling _travelling;
        private readonly IPlayerData _playerData;
        private readonly ITimersManager _timerManager;
        private readonly ISaveManager _saveManager;
        private readonly IClickScreenHandler _clickScreenHandler;
        private readonly ICalculateRevenuePerTime _calculateRevenuePerTime;
        private readonly IBossBattle _bossBattle;
        private readonly IShipEngine _shipEngine;
        private readonly IAddOfflineRevenue _addOfflineRevenue;
        private readonly IConfigs _configs;
        private readonly IAdvertisement _advertisement;
        private readonly Common.IResourcesManager _resourcesManager;
        private readonly IUIElementClickHandler _uiClickHandler;
        private readonly Common.IPoolManager _poolManager;
        private readonly IBoostsPanel _boostPanel;
        
        private IHud _hud;
        /// <summary>
        /// Last amount reported by the OfflineRevenue event. OnAddOfflineRevenue credits it, and
        /// this class never resets it, so only the next event overwrites it.
        /// </summary>
        private double _offlineRevenue;
        private readonly IMenuMediator _menuMediator;

        [Inject]
        public HUDMediator(LogicAtomWindow winEnum, IWindowsManager popupsManager, IPlayerEventsListener playerEventsListener,
                           IPlayerWallet playerWallet, 
                           IProcessOwner processOwner,
                           IBoostsOwner boostsOwner,
                           ITravelling travelling,
                           IPlayerData playerData, ITimersManager timerManager,
                           ISaveManager saveManager,
                           IClickScreenHandler clickScreenHandler,
                           ICalculateRevenuePerTime calculateRevenuePerTime,
                           IBossBattle bossBattle,
                           IShipEngine shipEngine,
                           IAddOfflineRevenue addOfflineRevenue,
                           IConfigs configs,
                           IAdvertisement advertisement,
                           Common.IResourcesManager resourcesManager,
                           IUIElementClickHandler uiClickHandler,
                           Common.IPoolManager poolManager,
                           IBoostsPanel boostPanel,
                           IMenuMediator menuMediator,
                           IGameAnalytics gameAnalytics)
        {
            _popupsManager = popupsManager;
            _playerEventsListener = playerEventsListener;
            _playerWallet = playerWallet;
            _processOwner = processOwner;
            _boostsOwner = boostsOwner;
            _travelling = travelling;
            _playerData = playerData;
            _timerManager = timerManager;
            _saveManager = saveManager;
            _clickScreenHandler = clickScreenHandler;
            _calculateRevenuePerTime = calculateRevenuePerTime;
            _bossBattle = bossBattle;
            _shipEngine = shipEngine;
            _addOfflineRevenue = addOfflineRevenue;
            _configs = configs;
            _advertisement = advertisement;
            _resourcesManager = resourcesManager;
            _uiClickHandler = uiClickHandler;
            _poolManager = poolManager;
            _boostPanel = boostPanel;
            _menuMediator = menuMediator;
            // The analytics service is handed to the menu mediator through its property rather
            // than kept in a field here.
            _menuMediator.GameAnalitics = gameAnalytics;
            // Initialize runs last because it reads the fields assigned above.
            Initialize();
        }

        public override bool IsModal
        {
            get { return false; }
        }

        public override LogicAtomWindow TypeWindow
        {
            get { return LogicAtomWindow.Hud; }
        }

        protected override Common.IResourcesManager _ResourcesManager
        {
            get { return _resourcesManager; }
        }

        private void Initialize()
        {
            // These two handlers hide the HUD while the space map opens and show it again before
            // the map closes.
            _popupsManager.BeforeCloseWindow += OnBeforeCloseWindow;
            _popupsManager.BeforeOpenWindow += OnBeforeOpenWindow;
            
            _calculateRevenuePerTime.RevenuePerTime += OnRevenuePerTime;
            
            _travelling.ShipReachedTheEnd += OnShipReachedTheEnd;
            _travelling.TravellingEvent += OnTravellingProgress;
            _travelling.FlyStateChanged += OnFlyStateChangedEvent;
            _travelling.BeginFlightToAnotherSystem += OnBeginFlightToAnotherSystemEvent;
            _travelling.EndFlightToAnotherSystem += OnEndFlightToAnotherSystemEvent;

            _playerWallet.MoneyChanged += OnMoneyChangedEvent;

            _processOwner.OfflineRevenue += OnOfflineRevenueEvent;
            _clickScreenHandler.RevenueForClickScreen += OnRevenueForClickScreenEvent;

            _playerData.PlayerChanged += OnPlayerChangedEvent;

            _bossBattle.Start += OnStartBossBattleEvent;
            _bossBattle.Finish += OnFinishBossBattleEvent;
            _bossBattle.BattleProgressChanged += OnBattleProgress;
            
            // Each BindAction pairs a HUD element with a check and an action. The checks receive
            // an element name and a button name, and both must pass the click handler; the map and
            // settings checks also refuse during boss combat.
            _hud = UnityUtils.CreateWindow<HUD>(GuiLayer.HUDGroup);
            var binder = _poolManager.Create<Common.Binder<LogicAtomHUD>>();
            _hud.SetDependencies(binder);
            binder.BindAction(LogicAtomHUD.MapButton, IsPossibleOpenMap, OnOpenMap);
            binder.BindAction(LogicAtomHUD.SettingsButton, IsPossibleSettingsClick, OnSettingsButton);
            binder.BindAction(LogicAtomHUD.AdButton, IsPossibleAdClick, OnAdButton);
            binder.BindAction(LogicAtomHUD.CallBossButton, IsPossibleCallBoss, OnCallBoss);
            binder.BindAction(LogicAtomHUD.AccButton, IsPossibleClickAddOfflineRevenue, OnAddOfflineRevenue);
            binder.BindAction(LogicAtomHUD.OpenMarket, IsPossibleOpenMarket, OnOpenMarket);
            
            // The speed bar is found among the HUD's children and given the ship engine.
            _hud.GameObject.GetComponentInChildren<SpeedBar>().SetDependencies(_shipEngine);
            // The ad message button starts hidden and appears only when the ad timer fires.
            _hud.ShowElement(HudElements.AdMsgButton, false);
            
            // The timer is registered with the timer manager and started at once, using a random
            // interval between the configured minimum and maximum ad times.
            _timer = new Timer(GetRandomAdTime(), TimerType.RewardAd);
            _timer.Elapsed += OnTimerAdDoneEvent;
            _timerManager.AddTimer(_timer);
            _timer.Start();
        }

        private double GetRandomAdTime()
        {
            return Random.Range(_configs.MinTimeShowAd, _configs.MaxTimeShowAd);
        }

        /// <summary>
        /// Both the element name and the button name must pass the click handler; the args callback
        /// is not read. The ad, call-boss and offline-revenue checks below do the same.
        /// </summary>
        private bool IsPossibleOpenMarket(string nameElement, string buttonName, System.Action<object[]> args)
        {
            if (_uiClickHandler.IsPossibleClickByElement(nameElement) &&
                _uiClickHandler.IsPossibleClickByElement(buttonName))
            {
                return true;
            }

            return false;
        }

        private void OnOpenMarket()
        {
            _menuMediator.Open(LogicAtomWindow.BusinessListStorePopup);
        }

        /// <summary>
        /// Same two-name check as the market button, and it also returns false while a boss battle
        /// is in combat.
        /// </summary>
        private bool IsPossibleOpenMap(string nameElement, string buttonName, System.Action<object[]> args)
        {
            if (_uiClickHandler.IsPossibleClickByElement(nameElement) &&
                _uiClickHandler.IsPossibleClickByElement(buttonName)                 
                && !_bossBattle.IsCombat)
            {
                return true;
            }

            return false;
        }

        private bool IsPossibleAdClick(string nameElement, string buttonName, System.Action<object[]> args)
        {
            if (_uiClickHandler.IsPossibleClickByElement(nameElement) &&
                _uiClickHandler.IsPossibleClickByElement(buttonName) )
            {
                return true;
            }

            return false;
        }

        private bool IsPossibleCallBoss(string nameElement, string buttonName, System.Action<object[]> args)
        {
            if (_uiClickHandler.IsPossibleClickByElement(nameElement) &&
                _uiClickHandler.IsPossibleClickByElement(buttonName) )
            {
                return true;
            }

            return false;
        }

        private bool IsPossibleClickAddOfflineRevenue(string nameElement, string buttonName, System.Action<object[]> args)
        {
            if (_uiClickHandler.IsPossibleClickByElement(nameElement) &&
                _uiClickHandler.IsPossibleClickByElement(buttonName) )
            {
                return true;
            }

            return false;
        }

        private void OnOpenMap()
        {
            _popupsManager.CreateWindow(LogicAtomWindow.SpaceMap, true);
        }

        private bool IsPossibleSettingsClick(string elementName, string buttonName, System.Action<object[]> args)
        {
            if (_uiClickHandler.IsPossibleClickByElement(elementName) &&
                _uiClickHandler.IsPossibleClickByElement(buttonName)                 
                && !_bossBattle.IsCombat)
            {
                return true;
            }

            return false;
        }

        private void OnSettingsButton()
        {
            _popupsManager.CreateWindow(LogicAtomWindow.Settings, true);
        }

        private void OnAdButton()
        {
            UnityEngine.Object.FindObjectOfType<BoostsPanel>().ResetPosition();
            // The same timer gets a fresh random interval. It was stopped in OnTimerAdDoneEvent,
            // and it is added to the timer manager again before restarting.
            _timer.Interval = GetRandomAdTime();
            _timerManager.AddTimer(_timer);
            _timer.Start();
            _hud.ShowElement(HudElements.AdMsgButton, false);
            // The ad popup opens last, after the next ad cycle has been scheduled.
            _popupsManager.CreateWindow(LogicAtomWindow.AdvertisementsPopupSingle, true, null, string.Empty);
        }

        private void OnCallBoss()
        {
            // The call-boss button is hidden before the battle starts, and "replay" is passed to
            // StartBossBattle as given.
            _hud.ShowElement(HudElements.CallBoss, false);
            _bossBattle.StartBossBattle("replay");
        }

        private void OnAddOfflineRevenue()
        {
            // Credits the stored amount and hides the button. A later OfflineRevenue event
            // overwrites the amount and shows the button again.
            _addOfflineRevenue.Add(_offlineRevenue);
            _hud.ShowElement(HudElements.AccButton, false);
        }

        private void OnBeforeCloseWindow(object sender, EventArgsGeneric<IWindow> e)
        {
            // Reacts only to the space map; closing other windows leaves the HUD as it is.
            if (e.SomeObject.TypeWindow == LogicAtomWindow.SpaceMap)
            {
                _hud.GameObject.SetActive(true);
            }
        }

        private void OnBeforeOpenWindow(object sender, EventArgsGeneric<LogicAtomWindow> e)
        {
            if (e.SomeObject == LogicAtomWindow.SpaceMap)
            {
                _hud.GameObject.SetActive(false);
            }
        }

        /// <summary>
        /// At the end of the route, the flight progress display is swapped for the boss-battle
        /// progress display.
        /// </summary>
        private void OnShipReachedTheEnd(object sender, EventArgs e)
        {
            _hud.ShowFlyProgress(false);
            _hud.ShowBossBattleProgress(true);
        }

        private void OnRevenuePerTime(object sender, EventArgsGeneric<double> e)
        {
            _hud.SetRevenuePerTime(e.SomeObject);
        }

        private void OnTravellingProgress(object sender, EventArgsGeneric<double, double> e)
        {
            _hud.SetTravellingProgress(e.SomeFirstObject, e.SomeSecondObject);
        }

        private void OnBattleProgress(object sender, EventArgsGeneric<double, double> e)
        {
            _hud.SetBattleProgress(e.SomeFirstObject, e.SomeSecondObject);
        }

        private void OnFlyStateChangedEvent(object sender, EventArgsGeneric<FlyState> e)
        {
            _hud.SetFlyState(e.SomeObject);
        }

        private void OnBeginFlightToAnotherSystemEvent(object sender, EventArgs e)
        {
            _hud.BeginFlightToAnotherSystem();
        }

        private void OnEndFlightToAnotherSystemEvent(object sender, EventArgs e)
        {
            _hud.EndFlightToAnotherSystem();
        }

        private void OnMoneyChangedEvent(object sender, EventArgsGeneric<MoneyData> e)
        {
            _hud.SetMoney(_playerWallet.MoneyData);
        }

        private void OnOfflineRevenueEvent(object sender, EventArgsGeneric<double> e)
        {
            // The amount is kept for the Acc button rather than credited at once.
            _offlineRevenue = e.SomeObject;
            _hud.ShowElement(HudElements.AccButton, true);
        }

        private void OnRevenueForClickScreenEvent(object sender, EventArgsGeneric<MoneyData> e)
        {
            _hud.SetRevenueForClickScreen(e.SomeObject, _playerWallet.MoneyData);
        }

        /// <summary>
        /// The event carries no data, so the HUD is refreshed from the wallet's current money.
        /// </summary>
        private void OnPlayerChangedEvent(object sender, EventArgs e)
        {
            _hud.SetPlayer(_playerWallet.MoneyData);
        }

        private void OnStartBossBattleEvent(object sender, EventArgs e)
        {
            _hud.StartBossBattle();
        }

        private void OnFinishBossBattleEvent(object sender, EventArgsGeneric<bool, string> e)
        {
            // Only the boolean from the finish event is used; its string is ignored.
            _hud.OnFinishBossBattle(e.SomeFirstObject);
        }

        private void OnTimerAdDoneEvent(object sender, EventArgsGeneric<float> e)
        {
            // Stopping the timer pauses the ad cycle until the ad button is pressed and OnAdButton
            // restarts it.
            _timer.Stop();
            _hud.ShowElement(HudElements.AdMsgButton, true);
            _boostPanel.Move();
        }
    }
}
