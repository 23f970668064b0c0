/*
 * Plays a one-second teleport animation with a sound, keeping it pinned on screen over a world
 * point. When the second is up it calls the finish callback, sets the animator's Complete flag and
 * deactivates itself. Awake starts it hidden; Play restarts both the timer and the animation.
 */
using Common;
using UnityEngine;

namespace PrisaLin
{
	public class TeleportEffect : MonoBehaviour
	{
		public string animationName = "TeleportAnimation";
		private float _timeTillEnd = 1.0f;

		private Vector3 _worldPos;
		private Animator _animator;
		private System.Action _onFinish;

		private void Awake()
		{
			gameObject.SetActive(false);
			_animator = GetComponentInChildren<Animator>();
		}

		public void Play(Vector3 worldPos,System.Action onFinish)
		{
			AudioManager.PlayAmbience(Resources.Load<AudioClip>(ResourcesConfig.GetPath("env_teleport_1")));
			_worldPos = worldPos;
			_onFinish = onFinish;
			gameObject.SetActive(true);
			_animator.SetBool("Complete", false);
			_animator.Play(animationName, 0);
			_timeTillEnd = 1.0f;
			// Calls Update directly so the effect is positioned in the same frame it becomes
			// active.
			Update();
		}

		private void Update()
		{
			// Once the timer reaches zero the object is deactivated, so Update stops running and
			// the callback fires only once per Play.
			if (_timeTillEnd > 0)
			{
				_timeTillEnd -= Time.deltaTime;
				if (_timeTillEnd <= 0)
				{
					_onFinish();
					_animator.SetBool("Complete", true);
					gameObject.SetActive(false);
				}
			}

			var screenPos = Camera.main.WorldToScreenPoint(_worldPos);
			// The animator child is hidden while the point is behind the camera (z ≤ 0).
			_animator.gameObject.SetActive(screenPos.z > 0);
			if (screenPos.z > 0)
			{
				transform.position = screenPos;
			}
		}
	}
}
