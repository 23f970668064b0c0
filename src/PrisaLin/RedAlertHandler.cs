/*
 * Turns clicks on a serialized UI Button into the ClickButton event. Start registers the listener,
 * and each click raises the event with this component as sender and shared empty args, if anyone
 * subscribed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace PrisaLin
{
    public class RedAlertHandler : MonoBehaviour, IRedAlertHandler
    {
        [SerializeField]
        private Button _button;

        public event EventHandler ClickButton;

        private void Start()
        {
            _button.onClick.AddListener(OnClickButton);
        }

        private void OnClickButton()
        {
            // Copying to a local keeps the null check and the call on the same delegate.
            var handler = ClickButton;
            if (handler != null)
            {
                handler(this, HelpersUtils.EmptyEventArgs);
            }
        }
    }
}
