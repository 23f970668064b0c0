/*
 * Launches a comet effect every _timeInterval seconds and moves it linearly with iTween over
 * _timeMovement seconds. Comets are reused: each launched EffectSettings goes into _used, and when
 * its EffectDeactivated event fires it moves to the _pool queue. Update takes from that queue
 * before instantiating a new copy of cometTemplate. Only new instances subscribe to the event, so
 * each comet subscribes once.
 */
using System.Collections;
using System.Collections.Generic;
using PrisaLin;
using UnityEngine;

public class CometManager : MonoBehaviour
{
	private const int OFFSET_Z = 100;
	private const float DELTA_Y = 300f;
	private const float SCREEN_HEIGHT_DIVIDER = 3f;

	[SerializeField]
	private Transform cometTemplate;
	[SerializeField]
	private float _timeInterval = 2f;
	[SerializeField]
	private float _timeMovement = 10f;

	private float _currTime;

	private Queue<EffectSettings> _pool = new Queue<EffectSettings>();
	private List<EffectSettings> _used = new List<EffectSettings>();

	private void Start()
	{
		// The first comet appears after one full interval.
		_currTime = _timeInterval;
	}

	public Vector3[] GetPositions(float dY)
	{
		// With a 1920x1080 screen, yPos is 360, screenPos 960 and newScreenPos 480; for randomY 0
		// this gives (960, 480, 100) and (-960, -480, 100).
		float yPos = Screen.height / SCREEN_HEIGHT_DIVIDER;
		float randomY = Random.Range(-yPos, yPos);
		float screenPos = Screen.width * 0.5f;
		float newScreenPos = screenPos * 0.5f;
		var dest = new Vector3(screenPos, randomY + newScreenPos, OFFSET_Z);
		var source = new Vector3(-screenPos, randomY - newScreenPos, OFFSET_Z);
		return new Vector3[2] { dest, source };
	}

	private void Update()
	{
		_currTime -= Time.deltaTime;
		if (_currTime <= 0)
		{
			// The timer is reset rather than reduced by its overshoot, so intervals run slightly
			// long.
			_currTime = _timeInterval;
			GameObject go = null;
			EffectSettings newFrame = null;

			if (_pool.Count > 0)
			{
				newFrame = _pool.Dequeue();
				go = newFrame.gameObject; // get and active
				go.SetActive(true);
			}
			else
			{
				// create first
				go = (GameObject)Instantiate(cometTemplate.gameObject);
				go.SetActive(true);
				newFrame = go.GetComponent<EffectSettings>();
				newFrame.EffectDeactivated += OnEffectDeactivated;
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
			}
			Vector3[] positions = GetPositions(DELTA_Y);
			// The comet starts at the first point and moves to the second, from upper right to
			// lower left.
			go.transform.position = positions[0];

			Hashtable hash = iTween.Hash("position", positions[1], "islocal", false, "time", _timeMovement, "easetype", iTween.EaseType.linear);
			iTween.MoveTo(go, hash);
			_used.Add(newFrame);
		}
	}

	private void OnEffectDeactivated(object sender, System.EventArgs e)
	{
		_used.Remove((EffectSettings) sender);
		_pool.Enqueue((EffectSettings) sender);
	}
}
