/*
 * Places the object at fraction t from p0 to p1; Lerp clamps t to 0..1.
 */
using UnityEngine;

public class SpaceTranslate11 : SpaceMove 
{
	[SerializeField] public Vector3 p0 = Vector3.zero;
	[SerializeField] public Vector3 p1 = Vector3.zero;
	
	public override void UpdateProgress (float t)
	{
		gameObject.transform.localPosition = Vector3.Lerp(p0, p1, t);
	}
}
