/*
 * Counts down a timer, showing the remaining fraction in a fill image and as hh:mm:ss text. When
 * it reaches zero it calls a callback and deactivates itself. Init ignores a zero start or current
 * value.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TimeComponent : MonoBehaviour
{
	[SerializeField]
	private Image fillSprite;
	[SerializeField]
	private Text clock;

	private float time;
	private float startTime;
	private float t;

	private Action onFinish = () => { };

	public void Init(int _startTime, int _currTimeSec, Action _onFinish)
	{
		// If either value is zero, Init returns without changing the callback, the display or the
		// active state.
		if (_currTimeSec == 0 || _startTime == 0)
			return;

		onFinish = _onFinish;

		startTime = _startTime;
		time = _currTimeSec;
		// The fill is the remaining fraction, e.g. a start of 60 and a current value of 45 give a
		// fill of 0.75.
		fillSprite.fillAmount = time / startTime;

		fillSprite.gameObject.SetActive(true);
		clock.gameObject.SetActive(true);

		gameObject.SetActive(true);
	}

	void Update()
	{
		time -= Time.deltaTime;
		fillSprite.fillAmount = Mathf.Clamp(time / startTime, 0, 1);

		t += Time.deltaTime;
		// The text refreshes roughly once a second, first after just over one second. For example,
		// 3725 seconds shows 01:02:05; whole days are dropped, so 90000 seconds shows 01:00:00.
		if (t > 1.0f)
		{
			t = 0;
			TimeSpan sp = TimeSpan.FromSeconds(time);
			clock.text = sp.Hours.ToString().PadLeft(2, '0') + ":" + sp.Minutes.ToString().PadLeft(2, '0') + ":" + sp.Seconds.ToString().PadLeft(2, '0');
		}

		if (time <= 0)
		{
			onFinish();
			gameObject.SetActive(false);
		}
	}
}
