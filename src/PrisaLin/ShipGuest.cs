/*
 * Plays a guest's visit to a grid cell over duration seconds: the object walks in from an offset,
 * pauses and turns, then walks back out.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PrisaLin
{
    public class ShipGuest : MonoBehaviour
    {
        public float duration = 3;
        public IGridObject _gridObject;

        public Action onMiddle;
        public Func<bool> waitOnMiddle;
        public Action onHide;
        public Vector3 offset;

        protected virtual void Awake()
        {
            _gridObject = GetComponent<IGridObject>();
        }

        protected virtual void Start()
        {
            StartCoroutine(ShowPrefabInRoom());
        }

        /// <summary>
        /// Splits duration into thirds. With duration 3, the guest moves in while 3 to 2 seconds
        /// remain, turns from 2 to 1, and moves out from 1 to 0.
        /// </summary>
        IEnumerator ShowPrefabInRoom()
        {
            Vector3 aimPosition = _gridObject.WorldPos;
            float leftTime = duration;
            Transform rotTransform = transform.GetChild(0);
            while (leftTime > 0)
            {
                // run from edge to center
                if (leftTime > 2 * duration / 3)
                {
                    // The factor goes from 1 at the start of the first third to 0 at its end.
                    _gridObject.WorldPos = aimPosition + offset * ((leftTime * 3 / duration) - 2);
                }
                // wait and rotate
                else if (leftTime > duration / 3)
                {
                    _gridObject.WorldPos = aimPosition;
                    // The Y angle runs from -180 to 0 across the middle third; child 0 is the part
                    // that turns.
                    rotTransform.rotation = Quaternion.Euler(90, 180 * (1 - leftTime * 3 / duration), 0);
                    // Fires once, early in the middle third, and is cleared afterwards.
                    if (leftTime > duration / 2 && onMiddle != null)
                    {
                        onMiddle();
                        onMiddle = null;
                    }
                    // While this returns true, leftTime stops falling, so the guest waits at the
                    // center.
                    while (waitOnMiddle != null && waitOnMiddle())
                        yield return null;
                }
                // run from center to edge
                else
                {
                    _gridObject.WorldPos = aimPosition + offset * (1 - (leftTime * 3 / duration));
                }

                leftTime -= Time.deltaTime;
                yield return null;
            }

            _gridObject.WorldPos = aimPosition;
            if (onHide != null)
            {
                onHide();
            }
        }
    }
}
