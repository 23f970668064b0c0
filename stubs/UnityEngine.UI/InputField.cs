// Stand-in for UnityEngine.UI.InputField: there is no keyboard headless; the host or a test sets text
// (which raises onValueChanged) and calls EndEdit when the player has finished typing (see README).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = string.Empty;

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                string old = m_Text;
                m_Text = value ?? string.Empty;
                if (m_Text != old)
                {
                    onValueChanged.Invoke(m_Text);
                }
            }
        }

        public void ActivateInputField()
        {
        }

        // Stand-in-only: the player has finished typing.
        public void EndEdit()
        {
            onEndEdit.Invoke(m_Text);
        }
    }
}
