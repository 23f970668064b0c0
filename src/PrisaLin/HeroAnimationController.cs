/*
 * Base for hero animators with empty virtual hooks, plus a static map from level to upgrade tier.
 */
using UnityEngine;

namespace PrisaLin {
	public class HeroAnimationController : MonoBehaviour {

		protected Vector3	  _scale;

		public static int[] levelsForUpgrade = new[] { 0, 5, 10, 25, 50 };

		protected virtual void Awake() {
			_scale = transform.localScale;
		}

		public virtual void Tune() {}
		public virtual void SetSpeed(float speed, Vector3 offset) {}
		public virtual void StartTalk() {}
		public virtual void StartWork() {}

		public virtual void SetUpgrade(int level) {}

		/// <summary>
		/// Returns the highest index whose threshold the level strictly exceeds, limited to indices
		/// below maxUpgrade; e.g. level 12 with maxUpgrade 3 gives 2, and level 5 gives 0.
		/// </summary>
		public static int GetUpgradeByLevel(int level, int maxUpgrade) {
			int upgrade = 0;
			for (int i = 0; i < levelsForUpgrade.Length; i++)
				if (level > levelsForUpgrade[i] && i < maxUpgrade)
					upgrade = i;
			return upgrade;
		}
	}
}
