/*
 * Moves this object toward a point between point_1 and point_0, chosen by a clamped 0–1 value.
 * Movement starts two seconds after Awake and runs at five units per second.
 */
using UnityEngine;
using Common;


namespace PrisaLin
{
	public class BossShipHolder : MonoBehaviour, IBossShipHolder
	{
		public float currBossPosition = 0.5f;

		public Vector3 point_0 = Vector3.zero, point_1 = Vector3.zero, center = Vector3.zero;

		public bool IsStarted { get; set; }

		public void Awake()
		{
			gameObject.AddComponent<ScaleByResolution>();
			Invoke("OnStarted", 2f);
		}

		public void OnStarted()
		{
			IsStarted = true;
		}

		private void Update()
		{
			if(IsStarted)
			{
				// A value of 0 targets point_1 and 1 targets point_0, so 0.25 aims a quarter of
				// the way from point_1 toward point_0.
				Vector3 endPosition = Vector3.Lerp(point_1, point_0, currBossPosition);
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, endPosition, 5f * Time.deltaTime);
			}
		}

		public void UpdatePosition(double dt)
		{
			currBossPosition = Mathf.Clamp((float)dt, 0f, 1f);
		}
	}
}
