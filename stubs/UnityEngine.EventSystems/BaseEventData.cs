// Stand-in for UnityEngine.EventSystems.BaseEventData (headless engine stand-in; see README).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        // The event system is not kept: nothing headless reads it back.
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
