/*
 * Animates its game object's vertical position along an editor-set curve on the first open of the
 * team list popup. Clicking its button records that popup as opened and destroys the object. Start
 * wires the button and, on a first open, schedules Init one second later to start Play.
 */
using System.Collections;
using UnityEngine;

namespace PrisaLin
{
    public class WndTeamInfo : MonoBehaviour
    {
        [SerializeField]
        public AnimationCurve curve;

        [SerializeField]
        LocalizedText text;

        [SerializeField]
        private LocalizedText title;

        [SerializeField]
        public float time = 1.0f;

        [SerializeField]
        ButtonSound button;

        private IPlayerData _playerData;

        private void Init()
        {
            StartCoroutine(Play());
        }

        private void Start()
        {
            button.onClick.AddListener(() => {
                _playerData.AddToOpenWindows(typeof(BusinessTeamListPopup).Name);
                UnityUtils.Destroy(gameObject);
            });
            if (_playerData.IsFirstOpen(typeof(BusinessTeamListPopup).Name))
            {
                Invoke("Init", 1.0f);
            }
        }

        IEnumerator Play()
        {
            float initPos = transform.localPosition.y;
            float p = 1.0f/time;
            // Play counts the time field itself down, so the animation runs once per object.
            while (time > 0)
            {
                time -= Time.deltaTime;
                // With time 1.0 the curve input goes from 0 to 1 as time counts down, reaching
                // 0.25 after a quarter second; y is the start height times the curve value, and x
                // and z become 0.
                float posY = initPos * curve.Evaluate(1.0f - time * p);
                transform.localPosition = new Vector3(0, posY, 0);
                yield return null;
            }
        }

    }
}
