/*
 * Component contract receiving camera controller, configs and player data in one call.
 */
using UnityEngine;

namespace PrisaLin
{
	public interface IShipCameraComponent
	{
		void SetDependencies(IShipCameraController shipCameraController, IConfigs configs, IPlayerData playerData);
	}
}
