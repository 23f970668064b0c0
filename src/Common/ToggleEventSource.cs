/*
 * Adapts a UI Toggle to IEventSource by keeping one action and registering a private handler on
 * onValueChanged that runs it. The handler fires on every change, whether the toggle turned on or
 * off. Invoke runs the stored action directly without changing the toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Common
{
    public class ToggleEventSource : IEventSource
    {
        private readonly Toggle _toggle;
        private UnityAction  _action  ;

        public ToggleEventSource(Toggle toggle)
        {
            _toggle = toggle;
        }

        public void AddListener(UnityAction action)
        {
            if (action == null)
            {
                throw new UnityException("ToggleEventSource  action == null");
            }
            _action = action;
            if (_toggle != null)
            {
                // Clearing first leaves this source's handler as the toggle's only listener; a
                // later AddListener replaces the stored action.
                _toggle.onValueChanged.RemoveAllListeners();
                _toggle.onValueChanged.AddListener(OnValueChanged);
            }
            else throw new UnityException("ToggleEventSource button == null");
        }

        public void RemoveListener(UnityAction action )
        {
            // The argument is not used; detaching the private handler stops the stored action from
            // running on toggle changes.
            _toggle.onValueChanged.RemoveListener(OnValueChanged);
        }

        void OnValueChanged(bool isOn)
        {
           _action.Invoke();
        }

        public string GetName()
        {
            return _toggle.gameObject.name;
        }

        public void Invoke()
        {
            if (_action == null)
            {
                throw new UnityException("ToggleEventSource  action == null");
            }
            _action.Invoke();
        }
    }
}
