/*
 * Ship holder contract exposing the ship GameObject and root transform, injected with timers,
 * camera and coroutine services, and running hyper-jump and rescale sequences that finish through
 * callbacks.
 */
using UnityEngine;
using System;
using Common;

namespace PrisaLin
{
	public interface IShipHolder
	{
		event EventHandler<EventArgsGeneric<float>> ColorAlphaShipChanged;
		GameObject GameObject {get;}
		Transform RootObject {get;}
		void SetDependencies(ITimersManager timerManager, IShipCameraController cameraController, ICoroutine coroutine);
		Vector3 GetCoinPosition();
		void StartHyperJump( Action callbackFlash, Action end);
		void ResetScale(Action end);
		void UpdateAnimation(ZoomLevel visState);
	}
}
