// Stand-in for UnityEngine.UI.Slider (headless engine stand-in; see README).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_Value;

        [field: SerializeField]
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        // Kept in the default range 0..1; a change fires onValueChanged.
        public virtual float value
        {
            get { return m_Value; }
            set
            {
                float newValue = Mathf.Clamp01(value);
                if (m_Value == newValue)
                {
                    return;
                }
                m_Value = newValue;
                onValueChanged.Invoke(newValue);
            }
        }
    }
}
