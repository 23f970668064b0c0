/*
 * Moves the ship camera and the rooms camera together in response to input drags. It also tracks a
 * zoom level and raises events before and after each change. Construction finds both cameras in
 * the scene, subscribes to input, reads camera limits from config, and then sets the zoom to
 * Undefined. Ship later moves the zoom to Near when the first figure loads.
 */
using UnityEngine;
using Zenject;


namespace PrisaLin
{
	public class ShipCameraController : IShipCameraController
	{
		CameraData camData;

		ZoomLevel _currentZoomLevel;
		RoomsCamera _roomsCamera;
		Transform _shipCamera;

		readonly IInputManager _inputManager;
		readonly IConfigs _configs;
		readonly IBossBattle _bossBattle;

		[Inject]
		public ShipCameraController(IInputManager inputManager, IConfigs configs)
		{
			_inputManager 	= inputManager;
			_configs		= configs;
			
			Initialize();
			
			// The setter raises events only if Undefined differs from the field's default enum
			// value.
			CurrentZoomLevel = ZoomLevel.Undefined;
		}

		public event System.EventHandler<EventArgsGeneric<ZoomLevel>> BeforeZoomLevelChanged;
		public event System.EventHandler<EventArgsGeneric<ZoomLevel>> AfterZoomLevelChanged;
		public event System.EventHandler FinishZoom;

		public ZoomLevel CurrentZoomLevel
		{
			get
			{
				return _currentZoomLevel;
			}
			set
			{
				if (_currentZoomLevel != value)
				{
					// The before event carries the old level and the after event the new one, so
					// going from Near to Far sends Near, then Far.
					OnBeforeZoomLeveChanged(new EventArgsGeneric<ZoomLevel>(_currentZoomLevel));
					_currentZoomLevel = value;
					OnAfterZoomLevelChanged(new EventArgsGeneric<ZoomLevel>(_currentZoomLevel));
				}
			}
		}

		protected virtual void OnBeforeZoomLeveChanged(EventArgsGeneric<ZoomLevel> e)
		{
			System.EventHandler<EventArgsGeneric<ZoomLevel>> handler = BeforeZoomLevelChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnAfterZoomLevelChanged(EventArgsGeneric<ZoomLevel> e)
		{
			System.EventHandler<EventArgsGeneric<ZoomLevel>> handler = AfterZoomLevelChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		
		void Initialize()
		{
			// Both lookups expect a RoomsCamera in the scene and a main camera, and UpdatePos uses
			// both.
			_roomsCamera 	   = Object.FindObjectOfType<RoomsCamera>();
			_shipCamera        = Camera.main.transform;
			
			_inputManager.CameraMoved 	  += OnCameraMoved;
			
			camData = _configs.CameraDataProperty;
            UpdateSize(camData.minRadius);
		}

		public void StartZoom(bool isZoomOn)
		{
			CurrentZoomLevel = isZoomOn ? ZoomLevel.Far : ZoomLevel.Near;
		}

		public void FinishCameraZoom()
		{
			OnFinishZoom();
		}

		#region Events
		void OnCameraMoved(object sender, EventArgsGeneric<Vector3> e)
		{
			// Dragging is ignored while zoomed far.
			if (CurrentZoomLevel != ZoomLevel.Far)
			{
				Vector3 camPos = _shipCamera.position;
				// Input deltas are scaled down by 1000, so a drag of (500, -200) moves the camera
				// by (0.5, -0.2) in world space. The local position is then clamped to the
				// configured offsets.
				camPos.x += e.SomeObject.x / 1000f;
				camPos.y += e.SomeObject.y / 1000f;
				_shipCamera.position = camPos;

				Vector3 localPos = _shipCamera.localPosition;
				localPos.x = Mathf.Clamp(localPos.x, camData.minOffset.x, camData.maxOffset.x);
				localPos.y = Mathf.Clamp(localPos.y, camData.minOffset.y, camData.maxOffset.y);
				localPos.z = 0;
				
				UpdatePos(localPos);
			}
		}
		#endregion
		
		public void UpdatePos(Vector3 pos)
		{
			_shipCamera.localPosition = pos;
			_roomsCamera.transform.localPosition = pos;
		}
		
		public void UpdateSize(float size)
		{
		}

		public void UpdateAlpha(float alpha)
		{
		}

		#region Events
		protected virtual void OnFinishZoom()
		{
			System.EventHandler handler = FinishZoom;
			if (handler != null)
			{
				handler(this, HelpersUtils.EmptyEventArgs);
			}
		}
		#endregion
	} // class
} // namespace
