/*
 * Boots the game from a scene MonoBehaviour by filling one Zenject DiContainer in stages. Start
 * binds the coroutine engine, build config, resource manager and pool manager, then the logging
 * service, which resolves the build config and pool manager. It shows the splash last. The splash
 * calls MapBindings only after its prefab is loaded, so the configs and the game's bindings are
 * created later. InitBuildConfig throws if the config asset is missing, and that stops the rest of
 * the startup. The scene must also contain CanvasMain, OpenIABEventManager, ShipHolder and
 * DebrisController objects, which Bindings looks up.
 */
using Common;
using UnityEngine;
using Zenject;

namespace PrisaLin
{
    public class Bootstrapper : MonoBehaviour
    {
        const string CONFIG_PATH = "configs/buildconfig";
        IGameAnalytics _gameAnalitycs;
        /// <summary>
        /// Created in InitializeCommon; every other Init method binds into or resolves from it, so
        /// InitializeCommon must run first.
        /// </summary>
        DiContainer _container;

        public void Start()
        {
            // The order matters: the container must exist before any binding, and InitLogService
            // needs IPoolManager and IBuildConfig bound beforehand.
            InitializeCommon();            
            InitBuildConfig();
            InitResources();
            InitPoolManager();
            InitLogService();
            // MapBindings is passed as a callback and runs after the splash prefab is
            // instantiated, not during Start.
            InitSplash(MapBindings);
        }

        private void InitializeCommon()
        {
            // Keeps the device screen on while the game runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            _container = new DiContainer();
            // The coroutine engine is added as a component on this GameObject and shared as the
            // single ICoroutine.
            _container.BindInstance((ICoroutine)_container.InstantiateComponent<CoroutineEngine>(gameObject)).AsSingle();
        }

        void InitLogService()
        {
            IPoolManager poolManager = _container.Resolve<IPoolManager>();
            // The logging component is created through the pool manager rather than with new, and
            // its build config is supplied by a method call, not injection.
            Logging loggingService = poolManager.CreateComponent<Logging>();
            loggingService.SetDependencies(_container.Resolve<IBuildConfig>());
        }

        void InitBuildConfig()
        {
            // Loads a BuildConfig asset from a Resources folder at CONFIG_PATH; a missing asset
            // yields null.
            BuildConfig buildConfig = Resources.Load<BuildConfig>(CONFIG_PATH);
            if(buildConfig == null)
            {                
                // Failing here aborts Start, so neither logging nor the splash is set up.
                throw new UnityException("configs/buildconfig == null");
            }
            _container.Bind<IBuildConfig>().FromInstance(buildConfig).AsSingle();
        }

        void InitResources()
        {
            _container.Bind<IResourcesManager>().To<ResourcesManager>().AsSingle();
        }

        void InitPoolManager()
        {
            _container.Bind<IPoolManager>().To<PoolManager>().AsSingle();
        }

        void InitSplash(System.Action callbackSplashLoaded)
        {            
            // IProgress is bound here so that SplashScreen and Splash share the same progress
            // instance.
            _container.Bind<IProgress>().To<Progress>().AsSingle();
            _container.Bind<ISplashScreen>().To<SplashScreen>().AsSingle();
            var splash = _container.Resolve<ISplashScreen>();
            splash.Show(callbackSplashLoaded);
        }

        void InitConfigs()
        {
            _container.Bind<IConfigs>().To<Configs>().AsSingle();
            // Resolving right away builds the Configs singleton before Bindings runs.
            _container.Resolve<IConfigs>();
        }

        void MapBindings()
        {
            InitConfigs();
            Bindings();
        }

        void InitInput()
        {
            // Assumes a CanvasMain exists in the scene; if not, .gameObject throws a
            // NullReferenceException.
            GameObject canvas = GameObject.FindObjectOfType<CanvasMain>().gameObject;
            InputManager im = canvas.GetComponent<InputManager>();
            // Reuses an InputManager already on the canvas; otherwise one is added, so there is
            // never a second one.
            if (im == null)
            {
                _container.Bind<IInputManager>().FromInstance(canvas.AddComponent<InputManager>());
            }
            else
            {
                _container.Bind<IInputManager>().FromInstance(im);
            }
        }

        void InitIAB()
        {
            OpenIABStore iabInstance = GameObject.FindObjectOfType<OpenIABStore>();

            // With no OpenIABStore in the scene, a store is attached to the OpenIABEventManager's
            // GameObject, which must then exist.
            if (iabInstance == null)
            {
                _container.Bind<IIAPStore>().FromInstance(GameObject.FindObjectOfType<OpenIABEventManager>().gameObject.AddComponent<OpenIABStore>());
            }
            else
            {
                _container.Bind<IIAPStore>().FromInstance(iabInstance);
            }
        }

        protected void Bindings()
        {
            InitInput();
            InitIAB();

            _container.Bind<IController>().To<Controller>().AsSingle();                        
            // The game loop is bound to a component on the bootstrapper's own GameObject.
            _container.Bind<IGalacticGameLoop>().To<GalacticGameLoop>().FromComponent(gameObject).AsSingle();            
            _container.Bind<IPlayerData>().To<PlayerData>().AsSingle();
            _container.Bind<ITimersManager>().To<TimersManager>().AsSingle();
            _container.Bind<IUpgadesOwner>().To<UpgradesOwner>().AsSingle();
            _container.Bind<IAdvertisement>().To<Advertisement>().AsSingle();
            // Both interfaces resolve to one shared Crew instance; the same holds for ProcessOwner
            // below.
            _container.Bind(typeof(ICrewMembersOwner), typeof(ICrewMembersVisible)).To<Crew>().AsSingle();
            // Scene objects are bound as found; a missing one is bound as null.
            _container.Bind<IShipHolder>().FromInstance(GameObject.FindObjectOfType<ShipHolder>());
            _container.Bind<IDebrisController>().FromInstance(GameObject.FindObjectOfType<DebrisController>());
            _container.Bind<IRoomsMap>().To<RoomsMap>().AsSingle();
            _container.Bind<IMenuWindowsCache>().To<MenuWindowsCache>().AsSingle();
            _container.Bind<IInvestmentPriceCache>().To<InvestmentPriceCache>().AsSingle();
            _container.Bind<IShipEngine>().To<ShipEngine>().AsSingle();
            _container.Bind<ITutorial>().To<Tutorial>().AsSingle();
            _container.Bind<IShip>().To<Ship>().AsSingle();
            _container.Bind<IMissionsPool>().To<MissionsPool>().AsSingle();
            _container.Bind<IModifiedBossPower>().To<ModifiedBossPower>().AsSingle();
            _container.Bind<IAchievements>().To<Achievements>().AsSingle();
            _container.Bind<IStatisticsManager>().To<StatisticsManager>().AsSingle();

            _container.Bind<ITalkerTextsManager>().To<TalkerTextsManager>().AsSingle();
            _container.Bind<ILootManager>().To<LootManager>().AsSingle();
            _container.Bind<IRedAlert>().To<RedAlert>().AsSingle();

            _container.Bind<ITravelling>().To<Travelling>().AsSingle();
            _container.Bind<IGuestVisit>().To<GuestVisit>().AsSingle();
            _container.Bind<IShipCameraController>().To<ShipCameraController>().AsSingle();
            _container.Bind<Common.ICommandProcessor>().To<Common.CommandProcessor>().AsSingle();
            _container.Bind<IPlayerEventsListener>().To<PlayerEventsListener>().AsSingle();

            _container.Bind<IWindowsManager>().To<WindowsManager>().AsSingle();
            _container.Bind<IBackendService>().To<BackendServiceApp42>().AsSingle();
            _container.Bind<ISaveManager>().To<SaveManager>().AsSingle();
            _container.Bind(typeof(IPlayerWallet)).To<PlayerWallet>().AsSingle();
            _container.Bind(typeof(IProcessOwner), typeof(IBoostsOwner)).To<ProcessOwner>().AsSingle();
            _container.Bind<IClickScreenHandler>().To<ClickScreenHandler>().AsSingle();
            _container.Bind<IValueModifiedShipSpeed>().To<ValueModifiedShipSpeed>().AsSingle();
            _container.Bind<IModifiedMoneyByCrewMembers>().To<ModifiedMoneyByCrewMembers>().AsSingle();
            _container.Bind<IModifiedInvestmentRevenue>().To<ModifiedInvestmentRevenue>().AsSingle();
            _container.Bind<IModifiedMoney>().To<ModifiedMoney>().AsSingle();
            _container.Bind<ICalculateClickRevenue>().To<CalculateClickRevenue>().AsSingle();
            _container.Bind<ICalculateStarSystemValue>().To<CalculateStarSystemValue>().AsSingle();
            _container.Bind<IProcessCreator>().To<ProcessCreator>().AsSingle();
            _container.Bind<ICalculateRevenuePerTime>().To<CalculateRevenuePerTime>().AsSingle();
            _container.Bind<IGameAnalytics>().To<GameAnalytics>().AsSingle();
            _container.Bind<ISkipMission>().To<SkipMission>().AsSingle();
            _container.Bind<IStartGame>().To<StartGame>().AsSingle();
            _container.Bind<IBossBattle>().To<BossBattle>().AsSingle();
            _container.Bind<IAddOfflineRevenue>().To<AddOfflineRevenue>().AsSingle();
            _container.Bind<IMenuMediator>().To<MenuMediator>().AsSingle();
            _container.Bind<ICheats>().To<Cheats>().AsSingle();
            _container.Bind<IResetProgress>().To<ResetProgress>().AsSingle();
            _container.Bind<IFPSCounter>().To<FPSCounter>().AsSingle();
            _container.Bind<IFacebookController>().To<FacebookController>().AsSingle();
            _container.Bind<IListViewItemsHolder>().To<ListViewItemsHolder>().AsSingle();
            _container.Bind<ICalculateBossBattle>().To<CalculateBossBattle>().AsSingle();
            _container.Bind<IUIElementClickHandler>().To<UIElementClickHandler>().AsSingle();
            _container.Bind<IMessagePanelMediator>().To<MessagePanelMediator>().AsSingle();
            _container.Bind<ISpaceAtlasHolder>().To<SpaceAtlasHolder>().AsSingle();
            _container.Bind<ICalculateIndexStar>().To<CalculateIndexStar>().AsSingle();
            _container.Bind<IEventsChecker>().To<EventsChecker>().AsSingle();

            // The factories build windows, crew states, player data and crew members at run time
            // with their dependencies injected.
            _container.BindFactory<LogicAtomWindow, object[], IWindow, WndFactory>().FromFactory<WindowsFactory>();
            _container.BindFactory<LogicCrewState, ICrewState, CrewStateFactory>().FromFactory<StateFactory>();
            _container.BindFactory<IPlayerData, PlayerData.Factory>();
            _container.BindFactory<ICrewMember, CrewMember.Factory>();

            // These resolves build the singletons now instead of on first request, so their
            // constructors run during startup.
            _container.Resolve<IUIElementClickHandler>();
            _container.Resolve<ISaveManager>();        
            _container.Resolve<IShipCameraController>();
            _container.Resolve<IResetProgress>();
            var pOwner = _container.Resolve<IProcessOwner>();
            // The process owner receives these calculators through SetDependencies after
            // resolution rather than through its constructor.
            pOwner.SetDependencies(_container.Resolve<IModifiedMoneyByCrewMembers>(), _container.Resolve<ICalculateClickRevenue>(), _container.Resolve<IModifiedInvestmentRevenue>());
            // The IAP store is a scene component, so it gets its services by a method call rather
            // than constructor injection.
            _container.Resolve<IIAPStore>().SetDependencies(_container.Resolve<IWindowsManager>(), _container.Resolve<IPlayerWallet>(), _container.Resolve<IPlayerData>(), _container.Resolve<IConfigs>());
            _container.Resolve<IAchievements>().SetDependencies(_container.Resolve<IPlayerWallet>());
            // GamePlayManager is bound and built only after the dependencies above are wired.
            _container.Bind<IGamePlayManager>().To<GamePlayManager>().AsSingle();
            _container.Resolve<IGamePlayManager>();// add for get in other manager using resolve

            // Keeps the analytics singleton referenced by the bootstrapper.
            _gameAnalitycs = _container.Resolve<IGameAnalytics>();
        }
    }
}
