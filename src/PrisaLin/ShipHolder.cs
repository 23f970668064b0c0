/*
 * Hosts the player ship's visual effect and drives its scale, hyper-jump and zoom-dependent
 * animation. Start attaches a resolution scaler, instantiates the ship effect under
 * parentForHyperEffect and copies the effect's animator controller onto a new Animator on this
 * object. SetDependencies must supply the coroutine runner and subscribe to camera zoom changes
 * before ResetScale or zoom handling can work. Zoom changes stop or restart the animation and
 * tween a brightness value between 0.2 and 1, which is rebroadcast through ColorAlphaShipChanged.
 */
using System;
using Common;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace PrisaLin
{
    public class ShipHolder : MonoBehaviour, IShipHolder
    {
        private const int SCALE_COEFF = 15;
        private const float OFFSET = 500;
        private const float WAIT_TIME = 4.5f;
        private const float EFFECT_LOCAL_SCALE_COEFF = 0.5f;
        private const float RESOLUTION_SCALE_COEFF = 1;
        private const float COLOR_HSV_VALUE_DARK = 0.2f;
        private const float COLOR_HSV_VALUE_LIGHT = 1;

        [SerializeField]
        public Transform root;
        [SerializeField]
        public Transform parentForHyperEffect;

        private ScaleByResolution scaler;
        public bool startScale;
        private IShipCameraController _cameraController;
        private ITimersManager _timerManager;
        private Common.ICoroutine _coroutine;

        private ShipAnimation shipAnimation;
        private GameObject goEffect;

        /// <summary>
        /// Raised on every tween step with the current value, between 0.2 and 1.
        /// </summary>
        public event EventHandler<EventArgsGeneric<float>> ColorAlphaShipChanged; 

        [SerializeField]
        private Vector3 CoinOffset1 = new Vector3(6.01f, 2, 0);

        internal Vector3 point_0 = Vector3.zero;
        internal Vector3 point_1 = Vector3.zero;
        internal Vector3 point_loot0 = Vector3.zero;
        internal Vector3 point_loot1 = Vector3.zero;

        public Vector3 center = Vector3.zero;

        public Transform RootObject
        {
            get { return root; }
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        public void SetDependencies(ITimersManager timerManager, IShipCameraController cameraController, ICoroutine coroutine)
        {
            _timerManager = timerManager;
            _cameraController = cameraController;
            _coroutine = coroutine;
            _cameraController.AfterZoomLevelChanged += OnAfterZoomLevelChanged;
        }

        /// <summary>
        /// Returns the serialized offset as is; it does not depend on the ship's current position.
        /// </summary>
        public Vector3 GetCoinPosition()
        {
            return CoinOffset1;
        }

        /// <summary>
        /// end is called unconditionally after 4.5 seconds and must not be null. callbackFlash is
        /// optional and runs just before it.
        /// </summary>
        public void StartHyperJump(Action callbackFlash, Action end)
        {
            AudioManager.PlayAmbience(Resources.Load<AudioClip>(ResourcesConfig.GetPath("env_giper_jump")));
            shipAnimation.PlayHyperJump();

            UtilsMono.Wait(WAIT_TIME, delegate(int i)
            {
                if (callbackFlash != null)
                    callbackFlash();
                end();
            });
        }

        public void ResetScale(Action callback)
        {
            // Scales back up to the resolution scale with no flash callback; callback fires once
            // both phases finish.
            _coroutine.StartCoroutine(UpdateScaleCoroutine(scaler, SCALE_COEFF, OFFSET, shipAnimation, transform, false, null, callback));
        }

        /// <summary>
        /// Runs two phases of about half a second each. Each frame lerps from the current value,
        /// not the start value, while t grows, so the motion eases out. At 60 fps each phase lasts
        /// about 30 frames.
        /// </summary>
        System.Collections.IEnumerator UpdateScaleCoroutine(ScaleByResolution scaler, float scale_coeff, float offset, ShipAnimation shipAnimation,
            Transform objectTransform, bool downScale, Action callbackFlash, Action callback)
        {
            bool flash = false;
            // downScale shrinks to 0.2 on every axis, reusing the dark brightness constant as a
            // scale; otherwise the scaler's resolution-based scale is the target.
            Vector3 to = downScale ? Vector3.one * COLOR_HSV_VALUE_DARK : scaler.GetScale();
            // The first phase also pulls the ship 15 units back on every local axis while it
            // scales.
            Vector3 target = transform.localPosition - Vector3.one*scale_coeff;
            shipAnimation.StopAnimation();
            float t = 0;
            while (true)
            {
                t += Time.deltaTime;
                Vector3 Vec = Vector3.Lerp(transform.localScale, to, t);
                transform.localScale = Vec;
                Vec = Vector3.Lerp(transform.localPosition, target, t);
                transform.localPosition = Vec;
                if (t >= 0.5f) break;
                yield return null;
            }
            // In the second phase the ship travels 500 units along each local axis, and the flash
            // callback fires once, on the first frame past 0.1 s.
            target = transform.localPosition + Vector3.one * offset;
            t = 0;
           
            while (true)
            {
                t += Time.deltaTime;
                Vector3 Vec = Vector3.Lerp(transform.localPosition, target, t);
                transform.localPosition = Vec;
                if (t > 0.1f && !flash)
                {
                    flash = true;
                    if (callbackFlash != null)
                        callbackFlash();
                }
                if (t >= 0.5f) break;
                yield return null;
            }
           
            // The ship ends snapped to the local origin regardless of where the lerps stopped,
            // then the idle animation restarts before the caller is notified.
            transform.localPosition = Vector3.zero;
            flash = false;
            shipAnimation.StartAnimation();
            
            callback();
        }

        /// <summary>
        /// Near stops the animation at once. Any other level restarts it after a one-second delay,
        /// and the Unity null check runs again when the delay ends because the component may be
        /// destroyed by then.
        /// </summary>
        public void UpdateAnimation(ZoomLevel visState)
        {
            if (visState == ZoomLevel.Near)
            {
                if (shipAnimation)
                {
                    shipAnimation.StopAnimation();
                    var shipAnimationTransform = transform.GetChild(0);
                }
            }
            else
            {
                UtilsMono.Wait(1, delegate(int i)
                {
                    if (shipAnimation)
                    {
                        shipAnimation.StartAnimation();
                    }
                });
            }
        }

        void Start()
        {
            // The scaler is added at runtime with a fixed factor of 1; ResetScale reads its scale
            // later.
            scaler = gameObject.AddComponent<ScaleByResolution>();
            scaler.scale = RESOLUTION_SCALE_COEFF;

            GameObject go = Resources.Load<GameObject>(ResourcesConfig.GetPath("ship_hyper"));

            goEffect = (GameObject)Instantiate(go);
            if (goEffect)
            {
                goEffect.transform.parent = parentForHyperEffect;
                goEffect.transform.localScale = Vector3.one * EFFECT_LOCAL_SCALE_COEFF;
                goEffect.transform.localPosition = Vector3.zero;
                goEffect.transform.localRotation = Quaternion.identity;

                shipAnimation = goEffect.GetComponentInChildren<ShipAnimation>();

                // The effect's controller is copied onto a new Animator on this object, and that
                // Animator is handed to ShipAnimation.
                Animator animator = gameObject.AddComponent<Animator>();
                animator.runtimeAnimatorController = shipAnimation.GetComponent<Animator>().runtimeAnimatorController;
                shipAnimation.SetAnimator(animator);
            }
            else
            {
                Debug.LogError("goEffect == null");
            }
        }

        private void OnAfterZoomLevelChanged(object sender, EventArgsGeneric<ZoomLevel> e)
        {
            var sqd = e.SomeObject;
            UpdateAnimation(sqd);
            // Far fades brightness up from 0.2 to 1, and any other level fades it down from 1 to
            // 0.2, over one second.
            float from = sqd == ZoomLevel.Far ? COLOR_HSV_VALUE_DARK : COLOR_HSV_VALUE_LIGHT;
            float to = sqd == ZoomLevel.Far ? COLOR_HSV_VALUE_LIGHT : COLOR_HSV_VALUE_DARK;

            // iTween calls OnColorFigureChanged by name on this object each update, so that method
            // must keep this exact name and a single float parameter.
            iTween.ValueTo(gameObject, iTween.Hash("from", from, "to", to, "time", 1, "onUpdate", "OnColorFigureChanged", "easeType", iTween.EaseType.easeOutSine));
        }

        public void OnColorFigureChanged(float alpha)
        {
            OnColorAlphaShipChanged(alpha);
        }

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the check and the call
        /// cannot turn it null.
        /// </summary>
        protected virtual void OnColorAlphaShipChanged(float alpha)
        {
            EventHandler<EventArgsGeneric<float>> handler = ColorAlphaShipChanged;
            if (handler != null) handler(this, new EventArgsGeneric<float>(alpha));
        }
    }
}
