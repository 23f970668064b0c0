/*
 * Drives a hero's Spine animations with two skeletons, a front one under child "Sprite" and a back
 * one under "BackSprite". Every animation change goes to both skeletons. SetSpeed picks which
 * skeleton is visible and mirrors the hero by the movement direction. SetUpgrade switches skins by
 * level and applies a back skin only when the back skeleton has it.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace PrisaLin
{
    public class SpineHeroController : HeroAnimationController, ISpineHeroController
    {
        [SpineAnimation("")]
        public string idleAnimation;
        [SpineAnimation("")]
        public string talkAnimation;
        [SpineAnimation("")]
        public string workAnimation;
        [SpineAnimation("")]
        public string moveAnimation;
        [SpineAnimation("")]
        public string runAnimation;

        [SpineSkin("")]
        public List<string> skins;
        public bool addBackWord;

        private SkeletonAnimation _skeletonAnimation;
        private SkeletonAnimation _skeletonBackAnimation;

        protected override void Awake()
        {
            base.Awake();
            _skeletonAnimation = transform.Find("Sprite").GetComponent<SkeletonAnimation>();
            _skeletonBackAnimation = transform.Find("BackSprite").GetComponent<SkeletonAnimation>();
        }

        /// <summary>
        /// With a zero offset, SetSpeed shows the back skeleton at scale x 1.
        /// </summary>
        public override void Tune()
        {
            SetAnimation(idleAnimation);
            SetSpeed(0, Vector3.zero);
        }

        public override void SetUpgrade(int level)
        {
            if (_skeletonAnimation == null)
            {

                return;
            }
            // Reset rebuilds each skeleton with its new initial skin; the extra Update on the
            // front one applies it at once.
            int ind = GetUpgradeByLevel(level, skins.Count);
            _skeletonAnimation.initialSkinName = skins[ind];
            _skeletonAnimation.Reset();
            _skeletonAnimation.Update();

            // With addBackWord, skin "red" is looked up as "back_red" on the back skeleton.
            string backSkin = (addBackWord ? "back_" : string.Empty) + skins[ind];
            if (_skeletonBackAnimation.skeleton.data.FindSkin(backSkin) != null)
            {
                _skeletonBackAnimation.initialSkinName = backSkin;
                _skeletonBackAnimation.Reset();
            }
        }

        public override void SetSpeed(float speed, Vector3 offset)
        {

            if (speed == 0)
            {
                SetAnimation(idleAnimation);
            }
            else
            {
                SetAnimation(moveAnimation);
            }

            // Front means moving toward negative x or z. Traced: (-1,0,0) gives front with x 1;
            // (0,0,-1) gives front with x -1; (1,0,0) gives back with x 1; (0,0,1) gives back with
            // x -1.
            bool front = (offset.x < 0 || offset.z < 0);
            _scale.x = (offset.x < 0 || offset.z > 0) ? 1 : -1;
            if (!front)
                _scale.x *= -1;
            transform.localScale = _scale;

            _skeletonAnimation.gameObject.SetActive(front);
            _skeletonBackAnimation.gameObject.SetActive(!front);
        }

        public override void StartTalk()
        {
            SetAnimation(talkAnimation);
        }

        public override void StartWork()
        {
            SetAnimation(workAnimation);
        }

        private void SetAnimation(string animName)
        {
            _skeletonAnimation.AnimationName = animName;
            _skeletonBackAnimation.AnimationName = animName;
        }

        /// <summary>
        /// Any value other than the four handled ones gives an empty animation name.
        /// </summary>
        public void SetAnimation(TypeOfAnimation typeOfAnimation)
        {
            string animName = string.Empty;

            switch (typeOfAnimation)
            {
                case TypeOfAnimation.idle: animName = idleAnimation;
                    break;

                case TypeOfAnimation.move: animName = moveAnimation;
                    break;

                case TypeOfAnimation.work: animName = workAnimation;
                    break;

                case TypeOfAnimation.talk: animName = talkAnimation;
                    break;
            }

            SetAnimation(animName);
        }
    }
}
