/*
 * Sliding message banner fed by a message panel mediator. SetDependencies subscribes to the
 * mediator's ShowMessage event, and each event calls Show with a localization key. Show moves the
 * panel to the target's world position, waits two seconds, then Hide moves it back to its local
 * start position. iTween then calls OnHideDone, which allows the next message. While a message is
 * on screen, new ones are dropped, not queued.
 */
namespace PrisaLin
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class MessagePanel : MonoBehaviour, IMessagePanel
    {
        [SerializeField]
        private Transform target = null;

        [SerializeField]
        private Text _label = null;

        private IMessagePanelMediator _messagePanelMediator;

        /// <summary>
        /// Captured in Start as a local position, because Hide moves back in local space.
        /// </summary>
        private Vector3 _defaultPosition = Vector3.zero;

        private const float SHOW_TIME = 2f;

        private const float SHOW_SPEED = 0.2f;

        private const float HIDE_SPEED = 0.1f;

        /// <summary>
        /// False from the start of Show until OnHideDone runs.
        /// </summary>
        private bool isPossibleShow = true;

        public void SetDependencies(IMessagePanelMediator messagePanelMediator)
        {
            this._messagePanelMediator = messagePanelMediator;
            this._messagePanelMediator.ShowMessage += this.OnShowMessage;
        }

        private void OnShowMessage(object sender, EventArgsGeneric<string> e)
        {
            this.Show(e.SomeObject);
        }

        private void Start()
        {
            this._defaultPosition = this.transform.localPosition;
        }

        private void Show(string message)
        {
            if (this.isPossibleShow == false)
            {
                return;
            }

			this.isPossibleShow = false;
			// The incoming string is a localization key, not display text.
			this._label.text = Localization.GetString(message);

            Hashtable args = iTween.Hash(
                "position", this.target.position,
                "time", SHOW_SPEED,
                "islocal", false,
                "easetype", iTween.EaseType.easeInOutElastic);
            
            iTween.MoveTo(this.gameObject, args);

			// The two-second wait starts with the 0.2-second move, so the text sits still for
			// about 1.8 seconds.
			UtilsMono.Wait<int>(2f, p =>
			{
				this.Hide();
			});
        }

        private void Hide()
        {
            // The oncomplete entry names OnHideDone as a string, so iTween finds it by name;
            // renaming the method would leave isPossibleShow false forever.
            Hashtable args = iTween.Hash(
                "position", this._defaultPosition,
                "time", HIDE_SPEED,
                "islocal", true,
                "oncomplete", "OnHideDone",
                "oncompletetarget", this.gameObject);
            
            iTween.MoveTo(this.gameObject, args);
        }

        private void OnHideDone()
        {
			this.isPossibleShow = true;
        }
    }
}
