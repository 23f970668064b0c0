/*
 * Tracks the ship's flight across an ordered list of star systems and keeps the passed distance in
 * player data. Click revenue and investment income arrive as events, and their soft currency is
 * added as distance. At a system's end the code starts a boss battle, waits for warp speed, or
 * jumps. A jump pauses saving, plays the hyper jump effect, advances the star and cluster indices,
 * reloads the system data and saves again. The flags _isTransition and _waitSuccessCombat block
 * distance updates while a jump or a boss fight is pending, and a won battle starts the next jump.
 */
using System;
using Common;
using UnityEngine;
using Zenject;

namespace PrisaLin {
  public class Travelling : ITravelling {

    public event EventHandler ShipReachedTheEnd;
    public event EventHandler BeginFlightToAnotherSystem;
    public event EventHandler EndFlightToAnotherSystem;
    public event EventHandler<EventArgsGeneric<double, double>> TravellingEvent;
    public event EventHandler<EventArgsGeneric<StarSystemData>> ContinueLevel;
    public event EventHandler LevelFinished;
    public event EventHandler LevelStarted;
    public event EventHandler<EventArgsGeneric<FlyState>> FlyStateChanged;
    public event EventHandler<EventArgsGeneric<StarSystemData>> StarSystemDataChanged;
    public event EventHandler TravellingToEndStar;
    /// <summary>
    /// PlayerPrefs key showing that the first level start has already been reported.
    /// </summary>
    private const string FIRST_LEVEL = "FIRST_LEVEL";

    public double PassedDistance {
      get { return _playerData.PassedDistance; }
    }
    public double LeftDistance {
      get { return _starSystemData.distance - _playerData.PassedDistance; }
    }
    public FlyState CurrentFlyState {
      get { return _currentFlyState; }
      // Every assignment raises FlyStateChanged, even when the value is unchanged.
      set {
        _currentFlyState = value;
        OnFlyStateChanged(value);
      }
    }

    private readonly IPlayerWallet _playerWallet;
    private readonly IShipEngine _shipEngine;
    private readonly IPlayerData _playerData;
    private readonly IStatisticsManager _statisticsManager;
    private readonly ISaveManager _saveManager;
    private readonly IConfigs _configs;
    private readonly IWindowsManager _popupsManager;
    private readonly IClickScreenHandler _clickScreenHandler;
    private readonly IPlayerEventsListener _playerEventsListener;
    private readonly ITutorial _tutorial;
    private readonly IBossBattle _bossBattle;
    private readonly IResourcesManager _resourcesManager;
    private readonly ICalculateIndexStar _calculateIndexStar;
    private readonly IProcessOwner _processOwner;

    private StarSystemData _starSystemData;

    /// <summary>
    /// Set while a boss battle is pending; blocks distance updates until the next jump completes.
    /// </summary>
    private bool _waitSuccessCombat;
    /// <summary>
    /// True from the start of a jump until its completion callback; also blocks distance updates.
    /// </summary>
    private bool _isTransition;

    private FlyState _currentFlyState;
    private double _lastDistance;

    private StarSystemManager _starSystem;

    [Inject]
    public Travelling(IWindowsManager popupsManager, IPlayerWallet playerWallet, IShipEngine shipEngine,
                      IPlayerData playerData, IStatisticsManager statisticsManager, ISaveManager saveManager,
                      IConfigs configs, IClickScreenHandler clickScreenHandler,
                      IPlayerEventsListener playerEventsListener,
                      ITutorial tutorial, IBossBattle bossBattle, IResourcesManager resourcesManager,
                      ICalculateIndexStar calculateIndexStar, IProcessOwner processOwner) {
      _popupsManager = popupsManager;
      _playerWallet = playerWallet;
      _shipEngine = shipEngine;
      _playerData = playerData;
      _statisticsManager = statisticsManager;
      _saveManager = saveManager;
      _configs = configs;
      _clickScreenHandler = clickScreenHandler;
      _playerEventsListener = playerEventsListener;
      _tutorial = tutorial;
      _bossBattle = bossBattle;
      _resourcesManager = resourcesManager;
      _calculateIndexStar = calculateIndexStar;
      _processOwner = processOwner;

      // The subscriptions made in Initialize drive loading, distance updates and jumps, so they
      // must be in place before player data changes.
      Initialize();
    }

    public void Initialize() {
      _playerData.PlayerChanged += OnPlayerChanged;
      // Requires a scene object named StarSystem that carries a StarSystemManager, whose visuals
      // InitVisual switches.
      var starSystemGameObject = GameObject.Find("StarSystem");
      _starSystem = starSystemGameObject.GetComponent<StarSystemManager>();
      _clickScreenHandler.RevenueForClickScreen += OnRevenueForClickScreen;
      _saveManager.BeforeSaving += OnBeforeSaving;
      _processOwner.AddMoneyFromInvestment += OnRevenueForClickScreen;
      _bossBattle.Finish += OnFinishBossBattle;
    }

    public void AnalyticLevelStart() {
      // Raises LevelStarted only the first time on this device; once the flag is stored, later
      // calls do nothing.
      if (!PlayerPrefs.HasKey(FIRST_LEVEL)) {
        OnLevelStart();
        PlayerPrefs.SetInt(FIRST_LEVEL, 1);
        PlayerPrefs.Save();
      }
    }

    public void Load(IPlayerData data) {
      // SelectStarSystem sets _starSystemData before it starts the visual change, so the
      // ContinueLevel check below already sees the new data. The callback reports the left
      // distance and the fraction covered: distance 1000 and passed 250 give (750, 0.25).
      SelectStarSystem(() => {
        OnTravellingProgress(new EventArgsGeneric<double, double>(LeftDistance, PassedDistance / _starSystemData.distance));
        if (LeftDistance == 0) {
          OnShipReachedTheEnd();
        }
      });

      // A nonzero passed distance means a level was left part way through, so listeners are told
      // to continue it.
      if (_playerData.PassedDistance > 0) {
        OnContinueLevel(_starSystemData);
      }
    }

    public void GoToNextStarSystem() {
      // Saving stays paused for the whole jump and is resumed and triggered only in the completion
      // callback.
      _saveManager.Pause();
      OnBeginFlightToAnotherSystem();

      _isTransition = true;
      // The teleport step runs mid-jump and reloads star data while the indices are not yet
      // advanced, which also switches the space visual; the completion callback then advances the
      // indices and reloads the data again.
      StartEffectGoToNextStarSys(() => {
        SelectStarSystem(() => {
          _statisticsManager.AddEvent(TypeOfEvent.planets_visited, 1);
        });
      }, (success) => {
        _playerData.PassedDistance = 0;
        // Indices run from 0 to AmmountStarsInClaster - 1, as CalculateIndexStar counts them.
        // With 5 stars, index 4 wraps to 0 in the next cluster.
        if (_playerData.CurrentIndexInStarSystem + 1 >= _configs.AmmountStarsInClaster) {
          _playerData.CurrentIndexInStarSystem = 0;
          _playerData.CurrentClasterIndex++;
          _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.pass_claster, 1);
        }
        else {
          _playerData.CurrentIndexInStarSystem++;
        }

        _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.pass_star, 1);

        OnLevelStart();
        _waitSuccessCombat = false;
        _isTransition = false;
        
        var overallStarIndex = _calculateIndexStar.Calculate();
        GameCentrHandler.SendScore(overallStarIndex);

        UpdateStarSystemData();

        OnTravellingProgress(new EventArgsGeneric<double, double>(_starSystemData.distance, 0));
        OnEndFlightToAnotherSystem();

        _saveManager.Resume();
        _saveManager.Save(force: false, fromQuit: false);
      });
    }

    public void StartEffectGoToNextStarSys(Action teleport, Action<bool> callback) {
      OnLevelFinished();

      var instancePrefabData = new PrefabInstanceData();
      instancePrefabData.ResourcePath = ResourcesConfig.GetPath("effect_hyper");
      // The prefab arrives through this callback; when it is missing, the effect steps are skipped
      // but the ship still jumps and the callback still fires.
      instancePrefabData.callback = prefab => {
        if (prefab != null && prefab.gameObjectResult != null) {
          prefab.gameObjectResult.transform.localScale = Vector3.one;
          prefab.gameObjectResult.transform.localPosition = Vector3.zero;
        }

        var holder = UnityEngine.Object.FindObjectOfType<ShipHolder>();
        // The first callback starts the visual effect; the second runs teleport, then resets the
        // ship scale, destroys the effect and finally reports completion with true.
        holder.StartHyperJump(() => {
          if (prefab != null && prefab.gameObjectResult != null) {
            var jump = prefab.gameObjectResult.GetComponent<EffectGiperJump>();
            jump.StartEffect();
          }
        }, () => {
          teleport.Invoke();
          holder.ResetScale(() => {
            if (prefab != null && prefab.gameObjectResult != null) {
              UnityUtils.Destroy(prefab.gameObjectResult, false);
            }
            callback.Invoke(true);
          });
        });
      };
      _resourcesManager.InstantiatePrefab(instancePrefabData);
    }

    public void SelectStarSystem(Action callback) {
      UpdateStarSystemData();
      InitVisual(callback);
    }

    public void InitVisual(Action callback) {
      // -1 means no environment has been chosen yet, so a random start in [0, count) is picked,
      // and the increment below still moves it one step.
      if (_playerData.LastIndexSpaceEnvironment == -1) {
        _playerData.LastIndexSpaceEnvironment = UnityEngine.Random.Range(0, _configs.CountEnvironmentVisualSpaces);
      }

      // Each call moves to the next environment and wraps around: with 4 environments, index 3
      // becomes 4 and then 0, which loads space_0.
      _playerData.LastIndexSpaceEnvironment++;
      if (_playerData.LastIndexSpaceEnvironment >= _configs.CountEnvironmentVisualSpaces) {
        _playerData.LastIndexSpaceEnvironment = 0;
      }
      var spacePrefabName = "space_" + _playerData.LastIndexSpaceEnvironment.ToString();
      _starSystem.ChangeSystem(spacePrefabName, callback);
    }

    public bool IsFlying() {
      // False before any star data has been loaded, and once the passed distance covers the whole
      // system.
      return _starSystemData != null && _starSystemData.distance - _playerData.PassedDistance > 0;
    }

    public void Reset() {
      _lastDistance = 0;
      UpdateStarSystemData();
      // Zero progress adds no distance but still re-runs the end-of-system check and reports
      // progress, unless a jump or a battle blocks it.
      UpdateTravellingProgress(0);
    }

    private void OnPlayerChanged(object sender, EventArgs e) {
      Load(_playerData);
      // A player loaded at the very end of a system is put into WaitCombat with progress blocked,
      // unless the firstpart tutorial is enabled and active.
      if (IsShipReachedTheEnd()) {
        if (!_tutorial.IsEnabled("firstpart") || !_tutorial.IsActive()) {
          CurrentFlyState = FlyState.WaitCombat;
          _waitSuccessCombat = true;
        }
      }
    }

    private void OnFinishBossBattle(object sender, EventArgsGeneric<bool, string> e) {
      // Only a true first flag from the battle leads to the next jump; otherwise
      // _waitSuccessCombat stays set.
      if (e.SomeFirstObject) {
        GoToNextStarSystem();
      }
    }

    private void UpdateStarSystemData() {
      // Past the last configured system the index is clamped to the final entry, and
      // TravellingToEndStar is raised on every such call; with 10 systems, index 12 loads entry 9.
      var currentIndex = _calculateIndexStar.Calculate();

      if (currentIndex < _configs.StarSystems.Count) {
        _starSystemData = _configs.StarSystems[currentIndex];
      }
      else {
        currentIndex = _configs.StarSystems.Count - 1;
        _starSystemData = _configs.StarSystems[currentIndex];
        OnTravellingToEndStar();
      }

      // The reset flag is only ever turned on here, never cleared.
      if (_starSystemData.level >= _configs.ResetStarSystemLevel) {
        _playerData.IsResetAvaible = true;
      }
    }

    private void OnRevenueForClickScreen(object sender, EventArgsGeneric<MoneyData> e) {
      // Both click revenue and investment income use their soft currency amount as distance
      // travelled.
      UpdateTravellingProgress(e.SomeObject.softCurrency);
    }

    bool IsShipReachedTheEnd() {
      var leftDistance = _starSystemData.distance - _playerData.PassedDistance;
      return leftDistance <= 0;
    }

    private void UpdateTravellingProgress(double travellingProgress) {
      // No distance is counted during a jump, while a boss battle is pending, or before star data
      // exists.
      if (_isTransition || _waitSuccessCombat || _starSystemData == null) {
        return;
      }

      var maxDistance = _starSystemData.distance;
      _playerData.PassedDistance += travellingProgress;
      var leftDistance = maxDistance - _playerData.PassedDistance;

      // Overshoot is clamped: distance 1000, passed 950 and progress 80 give 1030, which is stored
      // as 1000 with 0 left.
      if (leftDistance < 0) {
        leftDistance = 0;
        _playerData.PassedDistance = maxDistance;
      }

      _lastDistance = leftDistance;
      // While the tutorial forbids combat, or warp speed is required but off, the ship stays at
      // the end and each later update checks again.
      if (leftDistance <= 0 && _tutorial.IsPossibleCombat()) {
        if (!string.IsNullOrEmpty(_starSystemData.boss)) {
          // Set before the battle starts so that revenue arriving meanwhile cannot move the ship.
          _waitSuccessCombat = true;
          _bossBattle.StartBossBattle("first_start", null);
        }
        else if (_starSystemData.needWarpSpeed) {
          if (_shipEngine.IsWarpSpeed()) {
            GoToNextStarSystem();
          }
        }
        else {
          GoToNextStarSystem();
        }
      }

      // The progress event still fires after a jump or a battle has been started; 1000 passed of
      // 1000 reports 1.
      float starSystemsPercent = (float)(_playerData.PassedDistance / maxDistance);
      OnTravellingProgress(new EventArgsGeneric<double, double>(leftDistance, starSystemsPercent));
    }

    private void OnBeforeSaving(object sender, EventArgs e) {
    }

    protected virtual void OnTravellingProgress(EventArgsGeneric<double, double> e) {
      // Each raiser copies the delegate to a local first, so an unsubscribe between the null check
      // and the call cannot leave it null.
      var handler = TravellingEvent;
      if (handler != null)
        handler(this, e);
    }

    protected virtual void OnFlyStateChanged(FlyState flyState) {
      EventHandler<EventArgsGeneric<FlyState>> handler = FlyStateChanged;
      if (handler != null) {
        handler(this, new EventArgsGeneric<FlyState>(flyState));
      }
    }

    protected virtual void OnStarSystemDataChanged(StarSystemData data) {
      EventHandler<EventArgsGeneric<StarSystemData>> handler = StarSystemDataChanged;
      if (handler != null) {
        handler(this, new EventArgsGeneric<StarSystemData>(data));
      }
    }

    protected virtual void OnContinueLevel(StarSystemData starSystemData) {
      EventHandler<EventArgsGeneric<StarSystemData>> handler = ContinueLevel;
      if (handler != null) {
        handler(this, new EventArgsGeneric<StarSystemData>(_starSystemData));
      }
    }

    protected virtual void OnShipReachedTheEnd() {
      EventHandler handler = ShipReachedTheEnd;
      if (handler != null) {
        handler(this, HelpersUtils.EmptyEventArgs);
      }
    }

    protected virtual void OnBeginFlightToAnotherSystem() {
      EventHandler handler = BeginFlightToAnotherSystem;
      if (handler != null) {
        handler(this, HelpersUtils.EmptyEventArgs);
      }
    }

    protected virtual void OnEndFlightToAnotherSystem() {
      EventHandler handler = EndFlightToAnotherSystem;
      if (handler != null) {
        handler(this, HelpersUtils.EmptyEventArgs);
      }
    }

    protected virtual void OnLevelStart() {
      EventHandler handler = LevelStarted;
      if (handler != null) {
        handler(this, HelpersUtils.EmptyEventArgs);
      }
    }

    protected virtual void OnLevelFinished() {
      EventHandler handler = LevelFinished;
      if (handler != null) {
        handler(this, HelpersUtils.EmptyEventArgs);
      }
    }

    protected virtual void OnTravellingToEndStar() {
      EventHandler handler = TravellingToEndStar;
      if (handler != null) {
        handler(this, HelpersUtils.EmptyEventArgs);
      }
    }
  }
}
