/*
 * Animated coin label with two modes. Init drives a per-frame flight in Update: over `time`
 * seconds, it moves linearly from start to target, offset sideways by the traj curve along a
 * perpendicular vector, with scale from the scale curve, then calls onFinish and stops. Fly hands
 * movement and scaling to iTween instead, and its OnComplete callback destroys the object and then
 * calls onFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace PrisaLin
{
	public class CoinTemplate : MonoBehaviour
	{
		[SerializeField]
		private Text text;

		private float currentTime = 0;
		private AnimationCurve traj;
		private AnimationCurve speed;
		private AnimationCurve scale;
		
		[SerializeField]
		private List<Image> images = new List<Image>();
		[SerializeField]
		private float time = 0.5f;

		//То, что нужно выполнить, после завершения
		private System.Action onFinish = () => { };

		Vector3 worldPosFrom = Vector3.zero;
		Vector3 WorldPosTo = Vector3.zero;
		Vector3 direction = Vector3.right;
		/// <summary>
		/// A vector perpendicular to the flight direction in the XY plane. It is scaled by the traj
		/// curve to bend the path.
		/// </summary>
		Vector3 cross = Vector3.right;

		bool started = false;
		public void Init(Color lblColor, double amount , Vector3 _worldPosFrom, Vector3 _WorldPosTo, AnimationCurve _traj, AnimationCurve _speed, AnimationCurve _scale, System.Action _onFinish)
		{
		
			worldPosFrom = _worldPosFrom;
			WorldPosTo = _WorldPosTo;
			traj = _traj;
			speed = _speed;
			scale = _scale;
			
			text.color = lblColor;
			text.text = amount.ToString();
			onFinish = _onFinish;
			currentTime = 0;
			
			direction = WorldPosTo - worldPosFrom;
			// Rotates the direction by a right angle. For example, a direction of (2,1,0) gives a
			// cross of (1,-2,0), so a positive traj value shifts the coin by (-1,2).
			cross.x = direction.y;
			cross.y = -direction.x;
			
			enabled = true;
			started = true;
			
			transform.localScale = Vector3.one * scale.Evaluate(0);
			transform.position = Vector3.Lerp(worldPosFrom, WorldPosTo, 0) - cross * traj.Evaluate(0);
			gameObject.SetActive(true);
		}

		void Update()
		{
			if (!started)
				return;

			currentTime += Time.deltaTime;

			// The end check runs before positioning, so the curves are never sampled past 1. The
			// object stays where the last frame put it.
			if (currentTime >= time)
			{
				onFinish();
				enabled = false;
				started = false;
				return;
			}

			// Normalized progress. For example, 0.25 seconds into a 0.5-second flight gives 0.5.
			float lerp = currentTime / time;
			
			transform.localScale = Vector3.one * scale.Evaluate(lerp);
			transform.position = Vector3.Lerp(worldPosFrom, WorldPosTo, lerp) - cross * traj.Evaluate(lerp);
		}
		
		 
		/// <summary>
		/// The time parameter shadows the field. The iTween tweens use the parameter's duration.
		/// </summary>
		public void Fly(Color lblColor, double amount, Vector3 fromPos, Vector3 targetPos, float time, List<Transform> points, System.Action _onFinish)
		{
			transform.position = fromPos;
			text.color = lblColor;
			text.text = amount.ToString();
			onFinish = _onFinish;

			// iTween calls OnComplete on this object by name when the move ends. A non-empty list
			// of points makes the move follow that path.
			Hashtable hashtable = iTween.Hash("position", targetPos, "time", time, "oncomplete", "OnComplete");
			
			if (points.Count > 0)
				hashtable.Add("path", points.ToArray());

			iTween.MoveTo(gameObject, hashtable);

			// Scales to one over the same duration as the move.
			hashtable = iTween.Hash("scale", Vector3.one, "time", time);
			iTween.ScaleTo(gameObject, hashtable);
		}

		private void OnComplete()
		{
			// The object is destroyed first, then the completion action runs.
			UnityUtils.Destroy(gameObject, false);

			//Call complete event
			onFinish();
		}

	}
}
