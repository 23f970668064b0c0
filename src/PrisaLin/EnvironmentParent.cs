/*
 * Collects the EnvironmentManager components beneath this object in Start. It then hands the ship
 * engine to each of them and to the first SpaceParticles child, including inactive ones, and turns
 * the managers' game objects on or off. SetDependencies and SetEnable need Start to have run,
 * because managers is null before that.
 */
using UnityEngine;

namespace PrisaLin
{
	public class SpaceEnvironment : MonoBehaviour, ISpaceEnvironment
	{
		private EnvironmentManager[] managers;

		public void Start()
		{
			managers = GetComponentsInChildren<EnvironmentManager>();
		}

		public void SetDependencies(IShipEngine shipEngine)
		{
			for (int i = 0; i < managers.Length; i++)
			{
				managers[i].SetDependencies(shipEngine);
			}

			var spaceParticles = GetComponentInChildren<SpaceParticles>(true);
			spaceParticles.SetDependencies(shipEngine);
		}

		public void SetEnable(bool enabled)
		{
			for (int i = 0; i < managers.Length; i++)
			{
				managers[i].gameObject.SetActive(enabled);
			}
		}
	}
}
