/*
 * Component that requires a RectTransform and exposes an OnUpdate callback initialised to a no-op.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(RectTransform))]
public class MaskTextExt : MonoBehaviour {

	public System.Action<Vector4> OnUpdate = (a) => {};

	static System.Action<Vector4> akk;

	public MaskTextExt()
	{
	}
}
