/*
 * Adapts a UI Button to IEventSource so binders can attach, detach and fire its click handler and
 * read its GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Common
{
    public class ButtonEventSource : IEventSource
    {
        private readonly Button _button;

        public ButtonEventSource(Button button)
        {
            _button = button;
        }

        public void AddListener(UnityAction action)
        {
            if (_button != null)
            {
                // Clearing first means the button carries at most one handler: a second
                // AddListener replaces the first, even one bound for a different key.
                _button.onClick.RemoveAllListeners();
                _button.onClick.AddListener(action);
            }
            else  throw new UnityException("ButtonEventSource button==null");	
        }

        public string GetName()
        {
            return _button.gameObject.name;
        }

        public void RemoveListener(UnityAction action)
        {
            _button.onClick.RemoveListener(action);
        }

        public void Invoke()
        {
            _button.onClick.Invoke();
        }
    }
}
