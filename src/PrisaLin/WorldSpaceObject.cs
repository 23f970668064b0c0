/*
 * Implements IWorldSpaceObject's transform explicitly by returning the MonoBehaviour's own
 * Transform.
 */
using UnityEngine;

namespace PrisaLin
{
	public class WorldSpaceObject : MonoBehaviour, IWorldSpaceObject
	{
		Transform IWorldSpaceObject.transform 
		{
			get
			{
				return base.transform;
			}
		}
	}
}
