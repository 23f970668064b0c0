// Stand-in for UnityEngine.UI.Selectable (headless engine stand-in; see README).
// Selection and press transitions are visual only, so the pointer handlers do nothing here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [field: SerializeField]
        public bool interactable { get; set; } = true;

        [field: SerializeField]
        public Graphic targetGraphic { get; set; }

        // As in Unity, a missing target graphic defaults to the Graphic on the same object.
        protected override void Awake()
        {
            if (targetGraphic == null)
            {
                targetGraphic = GetComponent<Graphic>();
            }
        }

        public virtual bool IsInteractable()
        {
            return interactable;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
