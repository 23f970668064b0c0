/*
 * A startup command that builds the game GUI and runs every step synchronously within Do. It
 * creates the boosts panel in the HUD layer, registers it in the container, wires it to the
 * process owner and timers, and initializes the menu window cache. It then creates the HUD window,
 * hands dependencies to the scene's cameras and space environment, reports 0.3 progress and calls
 * the callback.
 */
using System;
using Zenject;
using UnityEngine;
using Common;

namespace PrisaLin
{
    public class InitGUICommand : Command
    {
        private readonly IProcessOwner _processOwner;
        private readonly IConfigs _configs;
        private readonly IPlayerData _playerData;
        private readonly IWindowsManager _windowsManager;
        private readonly ITimersManager _timeManager;
        private readonly IShipCameraController _shipCameraController;
        private readonly IShipEngine _shipEngine;
        private readonly IMenuWindowsCache _menuWindowsCache;
        private readonly Common.IProgress _progress;
        private readonly IGameAnalytics _gameAnalytics;
		/// <summary>
		/// The container is kept so that Do can register the boosts panel it creates at run time.
		/// </summary>
		private readonly DiContainer _container;

        [Inject]
        public InitGUICommand( 
            IProcessOwner processOwner,
            IConfigs configs, 
            IPlayerData playerData, 
            IWindowsManager windowsManager,            
            ITimersManager timeManager,            
            IShipCameraController shipCameraController,
            IShipEngine shipEngine,
            IMenuWindowsCache menuWindowsCache,
            Common.IProgress progress,
            IGameAnalytics gameAnalytics,
			DiContainer container            
            )
        {
            _processOwner = processOwner;            
            _configs = configs;
            _playerData = playerData;
            _windowsManager = windowsManager;            
            _timeManager = timeManager;            
            _shipCameraController = shipCameraController;
            _shipEngine = shipEngine;
            _menuWindowsCache = menuWindowsCache;
            _progress = progress;
			_container = container;
            _gameAnalytics = gameAnalytics;
        }
        
        public override void Do(Action callback)
        {
            var boosts = UnityUtils.CreateWindow<BoostsPanel>(GuiLayer.HUDGroup);
			// Registering the created instance makes later resolutions of IBoostsPanel from this
			// container return this same panel object.
			_container.Bind<IBoostsPanel>().FromInstance(boosts);
			boosts.SetDependencies(_processOwner, _timeManager);
            _menuWindowsCache.Initialize();

            _windowsManager.CreateWindow(LogicAtomWindow.Hud);            
            CamerasInitialize();
            SpaceEnvironmentInitialize();
            _progress.SetProgress(.3f);
            callback();
        } 
        
        private void SpaceEnvironmentInitialize()
        {
            // FindObjectOfType returns null when nothing matches, and this result is used without
            // a check, so the scene must contain a SpaceEnvironment.
            var spaceEnvironment = UnityEngine.Object.FindObjectOfType<SpaceEnvironment>();
            spaceEnvironment.SetDependencies(_shipEngine);
        }
        
        private void CamerasInitialize()
        {
            
            // The RoomsCamera is used without a null check, so the scene must contain one.
            var roomsCamera = UnityEngine.Object.FindObjectOfType<RoomsCamera>();
            roomsCamera.SetDependencies(_shipCameraController, _configs, _playerData);

            var shipCamera = UnityEngine.Object.FindObjectOfType<ShipCameraComponent>();
            // Unity's bool conversion is false for a missing object, so when the scene has no
            // ShipCameraComponent this wiring step is skipped.
            if (shipCamera)
            {
                shipCamera.SetDependencies(_shipCameraController, _configs, _playerData);
            }            
        }

    }
}
