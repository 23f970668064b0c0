/*
 * A Button that raises its own PointerDown, PointerUp and ValueChanged events. It can also act as
 * a toggle whose image switches between the normal and selected sprites. Each override calls the
 * base handler first, and the click and submit overrides add nothing.
 */
using System;

using UnityEngine.UI;

using Common;

using UnityEngine;
using UnityEngine.EventSystems;

namespace PrisaLin
{
    public class ButtonSound : Button
    {
        public EventHandler<EventArgsGeneric<bool>> ValueChanged;

        public EventHandler PointerDown;
        public EventHandler PointerUp;
        [SerializeField]
        public bool _isToggle;
        [SerializeField]
        public Sprite normal;
        [SerializeField]
        public Sprite pressed;
        [SerializeField]
        public Sprite selected;
        private bool _isOn;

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
            base.OnPointerDown(eventData);
            OnPointerDown();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            // In toggle mode each release flips IsOn and swaps the sprite. targetGraphic must be
            // an Image, or the cast throws. PointerUp is raised after the toggle state changes.
            base.OnPointerUp(eventData);
            if (_isToggle)
            {
                IsOn = !IsOn;
                var img = ((Image)targetGraphic).GetComponent<Image>();
                img.sprite = IsOn ? selected : normal;
            }
            OnPointerUp();
        }

        public bool IsOn
        {
            get { return _isOn; }
            // ValueChanged fires on every assignment, even when the value is unchanged.
            set
            {
                
                _isOn = value;
                OnValueChanged(_isOn);
            }
        }

        protected virtual void OnValueChanged(bool isOn)        
        {
            var handler = ValueChanged;
            if (handler != null) handler(this, new EventArgsGeneric<bool>(isOn));
        }

        protected virtual void OnPointerDown()
        {
            var handler = PointerDown;
            if (handler != null) handler(this, new EventArgs());
        }

        protected virtual void OnPointerUp()
        {
            var handler = PointerUp;
            if (handler != null) handler(this, new EventArgs());
        }
    }
}
