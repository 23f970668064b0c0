/*
 * Wraps another IEventSource and forwards every call to it unchanged, so it can be used wherever
 * an event source is expected.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Common
{
    public class EventEventSource : IEventSource
    {
        private readonly IEventSource _eventSurce;

        public EventEventSource(IEventSource eventSurce)
        {
            // Rejecting null here lets the forwarding methods skip their own checks.
            if (eventSurce != null)
                _eventSurce = eventSurce;
            else throw new UnityException("EventEventSource _eventSurce == null");
        }

        public void AddListener(UnityAction action)
        {
            _eventSurce.AddListener(action);
        }

        public string GetName()
        {
            return _eventSurce.GetName();
        }

        public void Invoke()
        {
            _eventSurce.Invoke();
        }

        public void RemoveListener(UnityAction action)
        {
            _eventSurce.RemoveListener(action);
        }
    }
}
