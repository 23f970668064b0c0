// Stand-in for UnityEngine.UI.InputField: there is no keyboard headless; the host or a test sets text (see README).
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public void ActivateInputField()
        {
        }
    }
}
