/*
 * Owns the player's ship figure. It picks the ship model from config and player data, instantiates
 * the matching prefab under the ship holder, and keeps the prefab's material for alpha updates.
 * Loads of a new figure go through the command processor as LoadShip commands. The processor's
 * callback is held until the prefab is placed, so loads run one after another. The parameterless
 * Load wraps this with BeforeShipLoading and AfterShipLoaded events, and the ship holder is hidden
 * while the space map window is open.
 */
using System;
using UnityEngine;
using Common;

namespace PrisaLin
{
    public class Ship : IShip
	{
		#region Fields
		const float SHIP_SCALE     = 3f;
		const float SHIP_SCALE_LOW = 40f;

		readonly ICommandProcessor _commandProcessor;
		readonly IConfigs 	       _configs;
		readonly IPlayerData       _playerData;
		readonly ITimersManager    _timersManager;
		readonly IWindowsManager _popupsManager;
        readonly IShipCameraController _cameraController;
        readonly IResourcesManager _resourcesManager;
        readonly IWindowsManager     _windowsManager;
        readonly ICoroutine _coroutine;
		IShipHolder _shipHolder;
        GameObject _currentFigure;
        /// <summary>
        /// Set only when a prefab finishes instantiating. A second Load issued before the first
        /// completes still sees the old name and queues another load.
        /// </summary>
        string _currentFigureName = string.Empty;
        Material _figureMaterial;
		#endregion

		#region Events
		public event EventHandler BeforeShipLoading;
		public event EventHandler<EventArgsGeneric<ShipData>> AfterShipLoaded;
		#endregion

		public Ship(ITimersManager timersManager, ICommandProcessor commandProcessor, IConfigs configs, IPlayerData playerData, IWindowsManager popupsManager, IShipHolder shipHolder, IShipCameraController cameraController, IResourcesManager resourcesManager, IWindowsManager windowsManager, ICoroutine coroutine)
		{
			_popupsManager = popupsManager;
			_commandProcessor = commandProcessor;
			_configs = configs;
			_playerData = playerData;
			_timersManager = timersManager;
			_shipHolder = shipHolder;
			_cameraController = cameraController;
            _resourcesManager = resourcesManager;
            _windowsManager = windowsManager;
            _coroutine = coroutine;

			// The holder gets its timers, camera and coroutine services before anything else
			// touches it.
			_shipHolder.SetDependencies(_timersManager, _cameraController, _coroutine);

            _shipHolder.ColorAlphaShipChanged += OnColorShipChanged;

            Initialize();
		}

        public void Initialize()
        {            
            _windowsManager.BeforeOpenWindow += OnBeforeOpenWidow;
            _windowsManager.BeforeCloseWindow += OnBeforeCloseWidow;
        }

        void OnColorShipChanged(object sender, EventArgsGeneric<float> e)
        {         
            // _figureMaterial is assigned only after a figure has loaded, so this relies on a
            // completed load. Because it is a shared material, the value reaches every renderer
            // that uses it.
            _figureMaterial.SetFloat ("_Val", e.SomeObject);
        }

        void OnBeforeOpenWidow(object sender, EventArgsGeneric<LogicAtomWindow> e)
        {
            // The ship is hidden before the space map opens and shown again in the close handler,
            // keyed on the same window type.
            if (e.SomeObject == LogicAtomWindow.SpaceMap)
            {
                _shipHolder.GameObject.SetActive(false);
            }
        }

        void OnBeforeCloseWidow(object sender, EventArgsGeneric<IWindow> e)
        {
            if (e.SomeObject.TypeWindow == LogicAtomWindow.SpaceMap)
            {
                _shipHolder.GameObject.SetActive(true);
            }
        }

        void OnStartBossBattle(object sender, EventArgs e)
        {
        }

        void OnFinishBossBattle(object sender, EventArgsGeneric<bool> e)
        {
        }
       
		public ShipData GetUpgradeShipData()
		{
			// The player's current ship index selects an entry in ShipsInfo, and that entry's
			// model name is then looked up as full ship data.
			return _configs.GetShipByName(_configs.ShipsInfo[_playerData.CurrentShip].model);
		}

		public Vector3 GetCoinPosition()
		{
			return _shipHolder != null ? _shipHolder.GetCoinPosition() : Vector3.zero;
		}

		public void Save(ShipData shipData)
		{
		}

		public void Load(ShipData shipData, Action onLoadDone)
		{
            // A matching figure name means there is nothing to load, so the callback runs at once
            // and no command is queued.
            if(shipData.figure != this._currentFigureName)
            {
                _commandProcessor.AddCommand(TypeOfCommand.LoadShip, new CommandCallMethod("load_ship", delegate(Action callback)
                    {
                        LoadFigure(shipData.figure, 
                            ()=>
                            {
                                onLoadDone();
                                // The processor callback runs after onLoadDone, so the next queued
                                // command waits until the prefab is in place.
                                callback();
                            }
                        );
                    }
                ));
            }
            else
            {
                onLoadDone();
            }
		}
		
        public void LoadFigure(string figureName, System.Action onLoadDone)
        {
            if(string.IsNullOrEmpty(figureName))
            {
                // An empty or null name falls back to the default figure.
                figureName = "spaceship_0";
            }
            if(_currentFigure)
            {
                UnityUtils.Destroy(_currentFigure);
            }
            PrefabInstanceData prefabData = new PrefabInstanceData();
            // On low-resolution devices the "_low" prefab variant is used. For example,
            // "spaceship_2" loads the path for "spaceship_2_low" and is scaled by 40 instead of 3.
            prefabData.ResourcePath = ResourcesConfig.GetPath(UnityUtils.IsLowResolution() != false ? figureName + "_low" : figureName);

            prefabData.callback = delegate(PrefabInstanceData pd)
            {
                _currentFigure = pd.gameObjectResult;
                _currentFigure.transform.localPosition = Vector3.zero;
                _currentFigure.transform.localScale = Vector3.one * (UnityUtils.IsLowResolution() != false ? SHIP_SCALE_LOW : SHIP_SCALE);

                _figureMaterial = _currentFigure.GetComponent<SpriteRenderer>().sharedMaterial;
                _currentFigureName = figureName;
                onLoadDone();
                // The camera starts at Undefined, so only the first loaded figure moves it to
                // Near. Later loads keep the player's zoom.
                if(_cameraController.CurrentZoomLevel == ZoomLevel.Undefined)
                {
                    _cameraController.CurrentZoomLevel = ZoomLevel.Near;
                }
            };
            // The figure becomes a child of the holder's root, which is why its local position is
            // reset to zero in the callback.
            prefabData.parent = _shipHolder.RootObject;
            this._resourcesManager.InstantiatePrefab(prefabData);
        }    
		
		public void ShowGuestShip(string prefabName, string roomName, Action onMiddle, Func<bool> waitOnMiddle, Action onHide)
		{
			onMiddle();
			waitOnMiddle();
		}
		
		public IShipHolder GetShipHolder()
		{
			return _shipHolder;
		}

		#region Load
		public void Load(Action calback)
		{
            ShipData sdata = GetUpgradeShipData();
            // Comparing figure names skips both the load and its two events when the wanted model
            // is already on screen.
            if(sdata.figure == this._currentFigureName)
            {
                if(null != calback) calback();
            }
            else
            {
                this.OnBeforeShipLoad(HelpersUtils.EmptyEventArgs);
                this.Load( sdata, 
                    ()=>
                    {
                        this.OnAfterShipLoad(sdata);
                        if(null != calback) calback();
                    }
                );
            }
		}

		protected virtual void OnBeforeShipLoad(EventArgs e)
		{
            EventHandler handler = BeforeShipLoading;
			if (handler != null)
			{
                handler(this, e);
			}
		}

		protected virtual void OnAfterShipLoad(ShipData sdata)
		{
			EventHandler<EventArgsGeneric<ShipData>> handler = AfterShipLoaded;
			if (handler != null)
			{
				handler(this, new EventArgsGeneric<ShipData>(sdata));
			}
		}
		#endregion
	} // class
} // namespace
