/*
 * Base for environment parts that follow ship speed: SetDependencies subscribes to SpeedChanged,
 * and each event stores its first value in _speed for subclasses.
 */
using UnityEngine;

namespace PrisaLin
{
	public class EnvironmentManager : MonoBehaviour
	{
		protected IShipEngine _shipEngine;
		protected float _speed;

		public void SetDependencies(IShipEngine shipEngine)
		{
			_shipEngine = shipEngine;
			// Each call adds another subscription.
			shipEngine.SpeedChanged += OnShipSpeedChanged;
		}

		private void OnShipSpeedChanged(object sender, EventArgsGeneric<float, ShipSpeedIntervalData> e)
		{
			_speed = e.SomeFirstObject;
		}
	}
}
