/*
 * Shows short speech bubbles above a crew object through an injected text manager. Say picks a
 * random phrase key and asks the manager for a bubble. Update keeps the bubble above the object
 * each frame, and the bubble is hidden after showDuration. A shared cooldown limits how often any
 * object speaks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
    public class TalkingObject : MonoBehaviour
    {
        public static string[][] texts = new string[][]
        {
            new string[]
            {
                "after you!"
            },
            new string[]
            {
                "good morning!",
                "hello, colleagues!",
                "lets' work"
            },
            new string[]
            {
                "hello",
                "how are you?",
                "hi",
                "salut"
            },
            new string[]
            {
                "oh it`s you!",
                "all right",
                "hi, brother!",
                "glad to meet you"
            },
            new string[]
            {
                "hello, guys!",
                "year its ok..",
                "lets' go",
                "i am glad too"
            },
            new string[]
            {
                "whats' up?",
                "We hope!",
                "take me too",
                "Nice day!"
            }
        };

        public static float timeInterval = 1;
        public static float showDuration = 1;

        /// <summary>
        /// Static, so the cooldown after any object speaks applies to all of them.
        /// </summary>
        protected static float _lastFraseTime;
        protected List<TalkBubble> _texts = new List<TalkBubble>();
        protected List<float> _timeTillStopShowText = new List<float>();

        private const int MAX_COUNT_PHRASES = 50;

        private static Vector3 OFFSET = new Vector3(0, 1f, 0);

        public ITalkerTextsManager textsManager;

        private Camera cameraUI;
        private TalkBubble _currentBubble;

        /// <summary>
        /// Must be run as a coroutine; it waits sec seconds, then calls Say.
        /// </summary>
        public IEnumerator WaitAndSay(float sec, FraseType fraseType, bool forse)
        {
            yield return new WaitForSeconds(sec);
            Say(fraseType, forse);
        }

        private void Start()
        {
            // Without an object tagged UICamera, cameraUI stays null and Say returns at once.
            GameObject go = GameObject.FindGameObjectWithTag("UICamera");
            if (go)
            {
                cameraUI = go.GetComponent<Camera>();
            }
        }

        public virtual void Say(FraseType fraseType, bool forse)
        {
            // The this == null check catches a destroyed object through Unity's equality. Because
            // && binds tighter than ||, forse skips only the cooldown.
            if (this == null || textsManager == null || cameraUI == null ||
                Time.time - _lastFraseTime < timeInterval && !forse)
                return;

            // Only one bubble per object at a time.
            if(_currentBubble != null)
                return;

            // Integer Range excludes the max, so keys run from 000 to 049; index 7 gives
            // crew_phrase_007.
            int ind = UnityEngine.Random.Range(0, MAX_COUNT_PHRASES);
            string text = "crew_phrase_" + ind.ToString().PadLeft(3, '0');

            var bubble = _texts.Find(t => t.text.text == text);
            // If _texts already holds this phrase, nothing is shown and the cooldown is not
            // restarted.
            if (bubble == null)
            {
                _currentBubble = textsManager.Show(text);
                textsManager.UpdatePosition(_currentBubble, transform.position + OFFSET, cameraUI);

                // The callback hides and clears _currentBubble after showDuration.
                UtilsMono.Wait<int>(showDuration, p =>
                                            {
                                                textsManager.Hide(_currentBubble);
                                                _currentBubble = null;
                                            }, 0);
            }
            else
            {
                return;
            }

            _lastFraseTime = Time.time;
        }

        private void OnDestroy()
        {
            for (int i = 0; i < _texts.Count; i++)
            {
                if (_texts[i] != null)
                    textsManager.Hide(_texts[i]);
            }
        }

        void Update()
        {
            // Moves the bubble with the object, reprojecting it through the UI camera each frame.
            if (_currentBubble != null)
            {
                textsManager.UpdatePosition(_currentBubble, transform.position + OFFSET, cameraUI);
            }
        }
    }
}
