// Stand-in for Spine.Unity's SkeletonAnimation component and inspector attributes (headless Spine
// stand-in; see README): keeps the skeleton and the current animation name; draws nothing.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // Stand-in-only: the skeleton data to build from (no skeleton asset is loaded headless); null means empty.
        public SkeletonData skeletonData;
        public string initialSkinName;

        private Skeleton _skeleton;
        private string _animationName;

        // Built on first use, so a component that never woke still has a skeleton.
        public Skeleton skeleton
        {
            get
            {
                if (_skeleton == null)
                {
                    Reset();
                }
                return _skeleton;
            }
        }

        // Setting a new name starts that animation from its beginning.
        public string AnimationName
        {
            get { return _animationName; }
            set
            {
                if (value == _animationName)
                {
                    return;
                }
                _animationName = value;
                skeleton.time = 0;
            }
        }

        protected void Awake()
        {
            Reset();
        }

        // Rebuilds the skeleton in its setup pose.
        public void Reset()
        {
            if (skeletonData == null)
            {
                skeletonData = new SkeletonData();
            }
            _skeleton = new Skeleton(skeletonData);
        }

        public void Update()
        {
            skeleton.Update(Time.deltaTime);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute
    {
        public SpineAnimation(string startsWith = "")
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSkin : Attribute
    {
        public SpineSkin(string startsWith = "")
        {
        }
    }
}
