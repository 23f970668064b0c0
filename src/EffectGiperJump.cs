/*
 * Keeps a child Image invisible until StartEffect shows it in white. From then on, each frame
 * scales it by an animation curve sampled at the elapsed time.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectGiperJump : MonoBehaviour
{
	private Image image;

	private bool isEnabled;

	[SerializeField]
	private AnimationCurve curveScale;

	[SerializeField]
	private float coeffCurveTime = 0.2f;

	[SerializeField]
	private float multiplierScale = 100f;

	private float currTime;

	private void Awake()
	{
		this.image = base.GetComponentInChildren<Image>();
		this.image.color = new Color(0f, 0f, 0f, 0f);
	}

	private void Update()
	{
		if (this.isEnabled)
		{
			// With coeffCurveTime 0.2, curve time grows five units per second.
			this.currTime += Time.deltaTime / this.coeffCurveTime;
			// Curve value 0.5 with multiplier 100 gives scale 50.
			this.image.transform.localScale = this.multiplierScale * Vector3.one * this.curveScale.Evaluate(this.currTime);
		}
	}

	public void StartEffect()
	{
		this.image.transform.localScale = Vector3.one;
		this.isEnabled = true;
		this.image.color = Color.white;
	}
}
