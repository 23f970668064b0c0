/*
 * Runs a timed loot cycle: after an interval a random debris sprite is loaded and shown, and the
 * player can click it for a boost reward. If it is unclaimed, it is removed when the availability
 * timer elapses and the interval restarts. Both timers are registered only once Start runs, which
 * happens after the first flight that ends in a system with a positive calculated star index.
 * Camera zoom and boss battles hide or clear the loot, and _isActiveLoot gates both clicks and
 * showing.
 */
using System;
using UnityEngine;
using Zenject;


namespace PrisaLin
{
	public class LootManager : ILootManager
	{
		#region Constants

		const int MAX_COUNT_DEBRIS = 16;
		const string ROOM_LOOT_NAME = "BigTeleport";

		#endregion

		#region Fields

		private IGridObject _lootGridObject;
		private bool _isActiveLoot;

		private Timer _timerIntervalLoot;
		private Timer _timerAvaibleLoot;

		private readonly ITimersManager _timerManager;
		private readonly IWindowsManager _popupsManager;
		private readonly ITutorial _tutorial;
		private readonly IConfigs _configs;
		private readonly Common.IResourcesManager _resourcesManager;
		private readonly IDebrisController _debrisController;
		private readonly IInputManager _inputManager;
		private readonly IPlayerEventsListener _playerEventsListener;
		private readonly IProcessOwner _processOwner;
		private readonly IShipCameraController _shipCameracontroller;
		private readonly IBossBattle _bossBattle;
		private readonly ITravelling _travelling;
		private readonly ICalculateIndexStar _calculateIndexStar;

		private bool _isStarted;

		#endregion

		#region Constructor

		[Inject]
		public LootManager(ITimersManager timerManager, 
		                   IWindowsManager popupsManager, 
		                   ITutorial tutorial, 
		                   IConfigs configs, 
		                   Common.IResourcesManager resourcesManager, 
		                   IDebrisController debrisController, 
		                   IInputManager inputManager,                
		                   IProcessOwner processOwner, 
		                   IPlayerEventsListener playerEventsListener, 
		                   IShipCameraController shipCameracontroller, 
		                   IBossBattle bossBattle, 
		                   ITravelling travelling, 
		                   ICalculateIndexStar calculateIndexStar){ 
			_timerManager = timerManager;
			_popupsManager = popupsManager;
			_tutorial = tutorial;
			_configs = configs;
			_resourcesManager = resourcesManager;
			_debrisController = debrisController;
			
			_inputManager = inputManager;
			_inputManager.ClickScreen += OnClickScreen;
			
			_playerEventsListener = playerEventsListener;
			_processOwner = processOwner;
			
			_shipCameracontroller = shipCameracontroller;
			_shipCameracontroller.FinishZoom += OnFinishZoom;
						
			_bossBattle = bossBattle;
			_bossBattle.BeforeBossBattleEvent += OnBossBattle;	
			_bossBattle.BeforeBossBattleDialog += OnBeforeBossBattleDialog;
			
			_calculateIndexStar = calculateIndexStar;
			_travelling = travelling;
			_travelling.EndFlightToAnotherSystem += OnEndFlightToAnotherSystem;
			
			// Both timers repeat automatically; the handlers stop and start them so the manager
			// alternates between waiting and showing loot.
			_timerIntervalLoot = new Timer(_configs.FirstVipAppearInterval, TimerType.Post);
			_timerIntervalLoot.AutoReset = true;
			_timerIntervalLoot.Elapsed += OnIntervalLootTimer;
			
			_timerAvaibleLoot = new Timer(_configs.PostAppearInterval, TimerType.PostAvaible);
			_timerAvaibleLoot.AutoReset = true;
			_timerAvaibleLoot.Elapsed += OnTimeAvaibleLootLeft;
			_timerAvaibleLoot.Progress += OnProgressAvaibleLoot;
			// Held stopped until loot actually appears.
			_timerAvaibleLoot.Stop();
		}

		#endregion
		
		#region Callbacks
		
		void OnEndFlightToAnotherSystem(object sender, System.EventArgs e)
		{
			// The handler unsubscribes itself after starting, so later flights never call Start
			// again.
			if(_calculateIndexStar.Calculate() > 0)
			{
				Start();
				_travelling.EndFlightToAnotherSystem -= OnEndFlightToAnotherSystem;
			}
		}
		#endregion
		
		
		#region public methods
		
		public void Start()
		{
			// Guards against registering the timers twice with the timers manager.
			if(_isStarted)
			{
				return;
			}
			
			_isStarted = true;
			_timerManager.AddTimer(_timerIntervalLoot, null);
			_timerManager.AddTimer(_timerAvaibleLoot, null);
			_timerIntervalLoot.Start();
		}
		#endregion
		
		
		#region Callbacks

		void OnIntervalLootTimer(object sender, EventArgsGeneric<float> e) {
			// During combat the interval timer is not stopped, so the tick is skipped and the next
			// interval tries again.
			if (_bossBattle.IsCombat)
				return;
			_timerIntervalLoot.Stop();
			
			// Loot becomes active only inside the resource callback, so clicks made before loading
			// finishes are ignored.
			LoadDebris(() =>
			{
				_isActiveLoot = true;
				_timerAvaibleLoot.Start();
				
				// At near zoom the debris is hidden at once; OnFinishZoom shows it again when
				// zooming out to far.
				if(_shipCameracontroller.CurrentZoomLevel == ZoomLevel.Near)
				{
					_debrisController.HideLoot();
				}
				AddBox();
			});
		}
		
		void OnClickScreen(object sender, EventArgs e)
		{
			if(_isActiveLoot)
			{
				// Only a click whose raycast hits a LootObject claims the loot.
				var lootObject = UnityUtils.RayCastObject<LootObject>();
				if (lootObject != null)
	            {
	                RemoveLoot();
	                _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.taked_asteroid, 1);
	                ShowReward();
	            }
			}

		}
		
		void ShowReward()
        {
            // A missing random boost falls back to the default, and free boosts are applied
            // directly without a popup.
            BoostData data = _configs.GetRandomBoost(_configs.LootRewards);
            if (data == null)
            {
                data = BoostData.GetDefault();
            }
            if (data.isFree)
            {
                _processOwner.AddProcess(data, false);
                return;
            }
            _popupsManager.CreateWindow (LogicAtomWindow.LootPopup, true, wnd => { }, string.Empty, data);
        }

		void LoadDebris(Action callbackDebrisLoaded) 
		{	
			// Integer Range excludes the upper bound, so the index is 0 to 15; e.g. 7 becomes
			// debris_007.
			var rndIndex = UnityEngine.Random.Range(0, MAX_COUNT_DEBRIS);
			string nameObj = "debris_" + rndIndex.ToString().PadLeft(3, '0');
			
			_resourcesManager.GetResource (nameObj, (resource) => 
			{
				// Results that are not WWW skip initialization, yet the callback below still runs
				// and loot is still activated.
				if (resource is WWW)
				{
					WWW assets = (WWW)resource;
					GameObject prefab = (GameObject)assets.assetBundle.LoadAsset (nameObj);
					// Unload(false) releases the bundle but keeps the prefab already loaded from
					// it.
					assets.assetBundle.Unload (false);		
				
					_debrisController.InitializeDebris(prefab.GetComponent<SpriteRenderer>().sprite);
				}
				
				callbackDebrisLoaded.Invoke();
			});
		}

		void OnProgressAvaibleLoot(object sender, EventArgsGeneric<double> e)
		{
			// Forwards the availability timer's progress to the debris mover.
			_debrisController.Move(e.SomeObject);
		}
		
		void OnTimeAvaibleLootLeft(object sender, EventArgsGeneric<float> e)
		{
			// Ends the shown phase and resumes the waiting interval.
			_timerAvaibleLoot.Stop();
			_timerIntervalLoot.Start();
			RemoveLoot();
			_debrisController.RemoveLoot();
		}
		
		void AddBox() {
		}

		void RemoveLoot() {
			_isActiveLoot = false;
			if (_lootGridObject != null && !_lootGridObject.IsDestroyed)
			{
			}
			_debrisController.RemoveLoot();
		}
		
		void OnFinishZoom(object sender, EventArgs e)
		{
			// At far zoom, loot is shown only when it is active and no combat is running; any
			// other state hides it.
			if(_shipCameracontroller.CurrentZoomLevel == ZoomLevel.Far && !_bossBattle.IsCombat && _isActiveLoot)
			{
				_debrisController.ShowLoot();
			}
			else if(_shipCameracontroller.CurrentZoomLevel == ZoomLevel.Near
				|| _bossBattle.IsCombat || !_isActiveLoot)
			{
				_debrisController.HideLoot();	
			}
		}
		
		private void OnBossBattle(object sender, EventArgs e)
        {
			// Clears any shown loot when a boss fight or its dialog begins.
			RemoveLoot();
        }
		private void OnBeforeBossBattleDialog(object sender, EventArgs e)
        {
			RemoveLoot();
        }
		
		#endregion
	}
}
