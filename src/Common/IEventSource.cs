// Common.IEventSource: a UI event that Binder hooks actions onto (missing project type; Button/Toggle/EventEventSource).
using UnityEngine.Events;

namespace Common
{
    public interface IEventSource
    {
        string GetName();

        void AddListener(UnityAction action);

        void RemoveListener(UnityAction action);

        void Invoke();
    }
}
