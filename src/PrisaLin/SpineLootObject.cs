/*
 * A loot object that caches the SkeletonAnimation on its child "Sprite" in Awake; without that
 * child the reference stays null.
 */
using UnityEngine;
using Spine.Unity;

namespace PrisaLin
{
    public class SpineLootObject : LootObject
    {
        [SpineAnimation("")]
        public string actionAnimation;

        private SkeletonAnimation _skeletonAnimation;

        protected void Awake()
        {
            Transform transFeed = transform.Find("Sprite");
            if (transFeed)
            {
                _skeletonAnimation = transFeed.GetComponent<SkeletonAnimation>();
            }
        }
    }
}
