/*
 * Computes where a ship's marker sits relative to the ship's parent, sized from the bounds of the
 * ship sprite.
 */
using UnityEngine;

namespace PrisaLin {
	public static class DataUtils
	{
        const float COEFF_SCALE = 3f;
		public static Vector3 CalcBattleShipParams(out Vector3 direction, Transform transform, Vector3 offset) {
			ShipImage mi = transform.GetComponentInChildren<ShipImage>();
			SpriteRenderer sp = mi.GetComponent<SpriteRenderer>();
			Bounds bounds = sp.sprite.bounds;
			
			
			direction = transform.parent.InverseTransformDirection(new Vector3(1, 0, 0)).normalized;
			Vector3 calcY= transform.parent.InverseTransformDirection(new Vector3(0, 1, 0)).normalized;
			// Offset plus local up scaled by 0.6 × extents × scale.y: extents 1 and scale 2 give
			// 1.2.
			return COEFF_SCALE * calcY * bounds.extents.magnitude * mi.transform.localScale.y * 0.2f + offset;
		}

	}
}
