// Stand-in for UnityEngine.UI.VerticalLayoutGroup: the game only finds it by type; nothing lays out headless (see README).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour
    {
    }
}
