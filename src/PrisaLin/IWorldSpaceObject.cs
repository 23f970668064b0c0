/*
 * Lowercase transform matches Component.transform, so a MonoBehaviour implementer satisfies it
 * without extra code.
 */
using UnityEngine;

namespace PrisaLin
{
	public interface IWorldSpaceObject
	{
		Transform transform { get; }
	}
}
