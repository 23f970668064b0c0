// Stand-in for UnityEngine.EventSystems.EventTrigger (headless engine stand-in; see README).
// Unity runs the trigger entries set in the editor here; the game sets none, so the base does nothing.
namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
