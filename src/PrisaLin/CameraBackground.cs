/*
 * Sets the camera background to a colour between the current ship's min-speed and max-speed
 * environment colours from configs, using the speed interval's fromSpeed. SetDependencies must run
 * before the handler.
 */
using UnityEngine;

namespace PrisaLin
{
	[RequireComponent(typeof(Camera))]
	public class CameraBackground : MonoBehaviour
	{
		private IShipEngine _shipEngine;
		private IPlayerData _playerData;
		private IConfigs _configs;
		private Camera cameraComponent;

		private void Awake()
		{
			cameraComponent = GetComponent<Camera>();
		}

		public void SetDependencies(IShipEngine shipEngine, IPlayerData playerData, IConfigs configs)
		{
			_shipEngine = shipEngine;
			_playerData = playerData;
			_configs = configs;
		}

		private void OnSpeenIntervalChanged(object sender, EventArgsGeneric<ShipSpeedIntervalData> e)
		{
			var shipInfo = _configs.ShipsInfo[_playerData.CurrentShip];
			// Color.Lerp clamps fromSpeed to 0..1, so 0.5 gives the midpoint colour.
			var finalColor = Color.Lerp(shipInfo.colorEnvironmentMinSpeed, shipInfo.colorEnvironmentMaxSpeed, e.SomeObject.fromSpeed);
			cameraComponent.backgroundColor = finalColor;
		}
	}
}
