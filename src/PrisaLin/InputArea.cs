/*
 * A Button subclass that adds a toggle flag, three sprite fields and a PointerDown event. On
 * pointer down it logs where the first touch lies relative to its rect before the base Button
 * handles the press.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrisaLin
{
    public class InputArea : Button, IInputArea
    {
        [SerializeField] public bool _isToggle = false;
        [SerializeField] public Sprite normal = null;
        [SerializeField] public Sprite pressed = null;
        [SerializeField] public Sprite selected = null;
        public event EventHandler PointerDown;
        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
        }
        
        public override void OnSubmit(BaseEventData eventData)
        {
            base.OnSubmit(eventData);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            // Runs only while a touch is active; the containment result is only logged and does
            // not change how the press is handled.
            if (Input.touchCount > 0)
            {
                var pos = (RectTransform)transform;
                bool isContaint = RectTransformUtility.RectangleContainsScreenPoint(pos, Input.touches[0].position);
                Debug.Log($"#### {Input.touchCount} {Input.touches[0].position} {isContaint}");
            }
            base.OnPointerDown(eventData);
        }
    }
}
