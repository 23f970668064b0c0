/*
 * Rotates by rotateValue Euler degrees each frame, so speed follows frame rate; MapShipComponent
 * just references a flame Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin {
	public class RotateComponent : MonoBehaviour {
		[SerializeField]
		private Vector3 rotateValue;
		
		void Update () {
    		this.transform.Rotate(rotateValue);
		}
	}

	public class MapShipComponent: MonoBehaviour {
        [SerializeField]
        private Image flame;
    }
}
