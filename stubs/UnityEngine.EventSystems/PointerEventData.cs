// Stand-in for UnityEngine.EventSystems.PointerEventData (headless engine stand-in; see README).
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }

        public Vector2 pressPosition { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
