/*
 * Builds and runs the modal space map window. The constructor stores its services and at once
 * calls Initialize, which creates the SpaceMap view, binds its close button, fills the galaxy,
 * progress, boss and boss-power texts from the current star system, lays out the visible stars and
 * reports an open_space_map player event. The current star index comes from ICalculateIndexStar,
 * and CreateStars asks for it again. Closing goes through the bound close button, which removes
 * the window from the manager and then destroys the view.
 */
using System;
using UnityEngine;
using Zenject;

namespace PrisaLin
{
	public class SpaceMapMediator : IWindow
	{
        private const float PADDING = 0.8f;
        /// <summary>
        /// Number of stars drawn when the window is near the start of the list.
        /// </summary>
        private const int MAX_COUNT_STARS = 6;

        private readonly IPlayerData _playerData;
        private readonly IConfigs _configs;
        private readonly ICalculateBossBattle _calculateBossBattle;
        private readonly IWindowsManager _windowsManager;
        private readonly IUIElementClickHandler _uiClickHandler;
        private readonly ICalculateIndexStar _calculateIndexStar;
        private readonly Common.IPoolManager _poolManager;
        private readonly IPlayerEventsListener _playerEventsListener;

	    private ISpaceMap _spaceMap;

        /// <summary>
        /// Initialize runs inside the constructor, so the view exists as soon as the mediator has
        /// been created; the winEnum argument is not stored.
        /// </summary>
        [Inject]
        public SpaceMapMediator(LogicAtomWindow winEnum, IPlayerData playerData, IConfigs configs, ICalculateBossBattle calculateBossBattle, 
            IWindowsManager windowsManager, IUIElementClickHandler uiClickHandler, ICalculateIndexStar calculateIndexStar, 
            Common.IPoolManager poolManager, IPlayerEventsListener playerEventsListener)
        {
            _playerData = playerData;
            _configs = configs;
            _calculateBossBattle = calculateBossBattle;
            _windowsManager = windowsManager;
            _uiClickHandler = uiClickHandler;
            _calculateIndexStar = calculateIndexStar;
            _poolManager = poolManager;
            _playerEventsListener = playerEventsListener;
            Initialize();
        }

        public event EventHandler<EventArgsGeneric<IWindow>> BeforeClose;

        void IWindow.Close()
        {

        }

        public LogicAtomWindow TypeWindow { get { return LogicAtomWindow.SpaceMap; } }

        /// <summary>
        /// Reports the window as modal to the windows manager.
        /// </summary>
        public bool IsModal { get { return true; } }

	    public void Initialize()
	    {
            _spaceMap = UnityUtils.CreateWindow<SpaceMap>(GuiLayer.PREV);

            var binder = _poolManager.Create<Common.Binder<LogicAtomEnumSpaceMap>>();
            _spaceMap.SetDependencies(binder);
            // Close clicks pass through IsValid first, so the UI click handler can block them.
            binder.BindAction(LogicAtomEnumSpaceMap.CloseButton, IsValid, OnCloseButonClick);

            int indexStar = _calculateIndexStar.Calculate();

            var currentStarSystem = _configs.StarSystems[indexStar];
            // On the last star system there is no next one, and the next-star texts name the
            // current system.
            var nextStarSystem = currentStarSystem;

            if(_configs.StarSystems.Count > (indexStar + 1))
                nextStarSystem = _configs.StarSystems[indexStar + 1];

            _spaceMap.SetGalaxyName(Localization.GetString(currentStarSystem.galaxyName));

            // Fills the &current and &total placeholders in the localized template with the
            // player's position and the cluster size.
            var text = Localization.GetString("wnd_spacemap_progress").Replace("&current", _playerData.CurrentIndexInStarSystem.ToString()).Replace("&total", _configs.AmmountStarsInClaster.ToString());
            _spaceMap.SetGalaxyInfo(text);

            text = Localization.GetString("wnd_spacemap_ammount").Replace("&name", Localization.GetString(nextStarSystem.starName));
            _spaceMap.SetGalaxyCoinsAmount(text, currentStarSystem.distance);

            _spaceMap.SetGalaxyBossName(Localization.GetString("wnd_spacemap_bossname").Replace("&name", Localization.GetString(currentStarSystem.boss)));

            double valueMax = 0.0;
            double valueMin = 0.0;
            double maxVelocity = 0.0;

            // The first call supplies valueMin from the minimum battle duration; the second
            // overwrites valueMax and supplies maxVelocity from the maximum duration.
            _calculateBossBattle.Claculate(out valueMax, out valueMin, currentStarSystem, _configs.MinDurationBossBattle);
            _calculateBossBattle.Claculate(out valueMax, out maxVelocity, currentStarSystem, _configs.MaxDurationBossBattle);

            // Swaps the two bounds so the smaller value always fills &valueMin, whichever duration
            // produced it.
            if (valueMin > maxVelocity)
            {
                var temp = valueMin;
                valueMin = maxVelocity;
                maxVelocity = temp;
            }
                

            text = Localization.GetString("wnd_spacemap_bosspower").Replace("&valueMin", UnityUtils.GetText(valueMin)).Replace("&valueMax", UnityUtils.GetText(maxVelocity));
            _spaceMap.SetGalaxyBossPower(text);

            CreateStars();

            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.open_space_map);
        }

        private bool IsValid(string nameElement, string buttonName, Action<object[]> args)
        {
            return _uiClickHandler.IsPossibleClickByElement(nameElement);
        }

        /// <summary>
        /// The window is deregistered before its view is destroyed.
        /// </summary>
        void OnCloseButonClick()
        {
            _windowsManager.CloseWindow(this);
            _spaceMap.Destroy();
        }

        /// <summary>
        /// Walks star indices from indexStar - 3 up to indexStar + 2. With indexStar 5 that gives 2
        /// to 7. With indexStar 1 the start is -2, which is clamped to 0 and the upper bound is
        /// reset to MAX_COUNT_STARS, giving stars 0 to 5.
        /// </summary>
        void CreateStars()
        {
            var indexStar = _calculateIndexStar.Calculate();

            Vector3 currentStarOffset = _configs.StarMapStarOffset;
            var countTakeStars = 3;

            // Unit diagonals: up-left, about (-0.71, 0.71), and up-right, about (0.71, 0.71).
            Vector3 partOffsetUp = (Vector3.up - Vector3.right).normalized;
            Vector3 partOffsetDown = (Vector3.up + Vector3.right).normalized;

            for (int i = (indexStar + countTakeStars), index = (indexStar - countTakeStars); index < i; index++)
            {
                // Indices past the end of the configured star systems are skipped, so near the end
                // fewer stars are drawn.
                if (index < _configs.StarSystems.Count)
                {
                    StarVisData visData = new StarVisData();

                    if(index < 0)
                    {
                        index = 0;
                        i = MAX_COUNT_STARS;

                        visData.StarOffset = _configs.StarMapFirstStarOffset;
                    }

                    var starSystem = (StarSystemData)_configs.StarSystems[index];

                    visData.Name = starSystem.starName;
                    visData.IndexColor = starSystem.indexColor;
                    visData.IsReached = indexStar >= index;
                    visData.IsCurrent = indexStar == index;

                    // Even indices step up-left and odd ones up-right from the previous star,
                    // which makes the path zigzag.
                    bool isFirstPart = (index % 2 == 0);
                    visData.StarOffset = currentStarOffset + (isFirstPart ? (partOffsetUp * _configs.DistanceBetweenStars) : (partOffsetDown * _configs.DistanceBetweenStars));

                    // Places the ship along the segment: 0.35 plus 0.8 times the fraction
                    // travelled, so with 50 of 100 distance passed the result is 0.35 + 0.4 =
                    // 0.75.
                    float distance = 0.35f + PADDING * (float)(_playerData.PassedDistance / starSystem.distance);
                    visData.ShipOffset = _configs.DistanceBetweenStars * distance * (isFirstPart ? partOffsetDown : partOffsetUp) + Vector3.down * 30;
                    visData.Rotate = isFirstPart ? 30 : 160;

                    // The next star builds on this one's height, but x goes back to 0, so the
                    // stars alternate around the centre line.
                    currentStarOffset = visData.StarOffset;
                    currentStarOffset.x = 0.0f;

                    // The boss marker goes on the star right after the current one.
                    visData.IsShowBoss = (index == indexStar + 1);

                    // Only reached stars get a random size; the others keep the default of 0.
                    if (visData.IsReached)
                        visData.SizeDelta = UnityEngine.Random.Range(_configs.MinRadiusReachedStar, _configs.MaxRadiusReachedStar);

                    _spaceMap.CreatedStar(visData);
                }
            }
        }
    }
}
