/*
 * Pool of coin templates for fly-to animations. Start creates Count copies under this transform
 * and queues them as inactive. StartMove moves one node to the active list and starts its motion;
 * the completion callback hides it and returns it to the end of the inactive list before calling
 * the caller's finish action.
 */
using UnityEngine;

using System.Collections.Generic;


using System;
using UnityEngine.UI;


namespace PrisaLin
{
    public class PoolTemplates : MonoBehaviour
    {
        [SerializeField]
        private CoinTemplate template;
        [SerializeField]
        private int Count = 10;

        private LinkedList<CoinTemplate> inactiveObj = new LinkedList<CoinTemplate>();
        private LinkedList<CoinTemplate> activeObj = new LinkedList<CoinTemplate>();

        void Start()
        {
            for (int i = 0; i < Count; i++)
            {
                var go = (GameObject)Instantiate(template.gameObject);
                var fxT = (RectTransform)go.transform;
                fxT.SetParent(transform);
                fxT.localScale = Vector3.one;
                fxT.localPosition = Vector3.zero;
                inactiveObj.AddLast(go.GetComponent<CoinTemplate>());
            }
        }

        public void StartMove(Color lblColor, double amount, Vector3 wPosFrom, Vector3 wPosTo,
            AnimationCurve traj, AnimationCurve speed, AnimationCurve scale, Action finish)
        {
            // Requires a free template: with none left, LinkedList.RemoveFirst throws
            // InvalidOperationException.
            var mover = inactiveObj.First;
            inactiveObj.RemoveFirst();
            activeObj.AddFirst(mover);
            // The callback reuses the same LinkedListNode, so removing it from the active list and
            // re-adding it needs no search.
            mover.Value.Init(lblColor, amount, wPosFrom, wPosTo, traj, speed, scale, () =>
            {
                mover.Value.gameObject.SetActive(false);
                activeObj.Remove(mover);
                inactiveObj.AddLast(mover);
                finish();
            });
        }
    }
}
