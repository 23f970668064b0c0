// Stand-ins for the UnityEngine.EventSystems handler interfaces that the game uses (headless engine stand-in; see README).
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
