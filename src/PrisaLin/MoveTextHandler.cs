// News ticker of the HUD: a text that scrolls across its strip, then reports that it has gone by.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class MoveTextHandler : MonoBehaviour
    {
        // Rough width of one character, used to know when the whole text has left the strip.
        private const float CHAR_WIDTH = 12f;

        [SerializeField]
        private Text _text;

        // Width of the visible strip and scroll speed, in local units (per second).
        [SerializeField]
        private float _width = 720f;
        [SerializeField]
        private float _speed = 120f;

        private Coroutine _moving;

        /// <summary>
        /// Shows text at the right edge and scrolls it left; onDone runs once it has left the
        /// strip on the left, never during this call.
        /// </summary>
        public void SetText(string text, Action onDone)
        {
            if (_text == null)
                _text = GetComponentInChildren<Text>();
            if (_text != null)
                _text.text = text;

            if (_moving != null)
                StopCoroutine(_moving);
            _moving = StartCoroutine(Move(text, onDone));
        }

        private IEnumerator Move(string text, Action onDone)
        {
            float x = _width * 0.5f;
            float end = -x - (text == null ? 0 : text.Length) * CHAR_WIDTH;
            while (x > end)
            {
                if (_text != null)
                {
                    Vector3 pos = _text.transform.localPosition;
                    pos.x = x;
                    _text.transform.localPosition = pos;
                }
                yield return null;
                x -= _speed * Time.deltaTime;
            }
            _moving = null;
            if (onDone != null)
                onDone();
        }
    }
}
