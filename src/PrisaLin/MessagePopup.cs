/*
 * Message popup view: SetText fills the label, and SetDependencies registers its single button on
 * the binder under the Button key.
 */
namespace PrisaLin
{
    using UnityEngine;
    using UnityEngine.UI;

    public class MessagePopup : BaseView, IMessagePopup
    {
        [SerializeField]
        public Text textMessage = null;

        [SerializeField]
        private Button button = null;

        public void SetText(string newText)
        {
            this.textMessage.text = newText;
        }

        public void SetDependencies(Common.IBinder<LogicAtomEnumMessagePopup> binder)
        {
            binder.BindSource(LogicAtomEnumMessagePopup.Button, new Common.ButtonEventSource(this.button));
        }
    }
}
