/*
 * Draws a blue editor gizmo cube of side 0.3 at the object's position.
 */
using UnityEngine;

namespace PrisaLin {
	public class DoorJoint : MonoBehaviour {
	    private void OnDrawGizmos() {
	        Gizmos.color = Color.blue;
	        Gizmos.DrawCube(transform.position, Vector3.one * .3f);
	    }
	}
}
