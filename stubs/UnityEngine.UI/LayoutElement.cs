// Stand-in for UnityEngine.UI.LayoutElement: keeps the sizes; nothing lays out headless (see README).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [field: SerializeField]
        public virtual float minHeight { get; set; } = -1f;

        [field: SerializeField]
        public virtual float preferredHeight { get; set; } = -1f;
    }
}
