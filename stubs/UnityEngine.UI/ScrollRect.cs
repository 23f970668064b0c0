// Stand-in for UnityEngine.UI.ScrollRect: keeps its settings; there is no dragging headless (see README).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [field: SerializeField]
        public bool horizontal { get; set; } = true;

        [field: SerializeField]
        public bool vertical { get; set; } = true;
    }
}
