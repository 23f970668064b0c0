/*
 * Marker component that the loot click raycast looks for; it holds no behavior of its own.
 */
using UnityEngine;

namespace PrisaLin {
	public class LootObject : MonoBehaviour {
	}
}
