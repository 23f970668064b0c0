// Stand-in for UnityEngine.GUILayoutUtility (IMGUI; headless engine stand-in; see README).
namespace UnityEngine
{
    public class GUILayoutUtility
    {
        internal static Rect lastRect;

        // The rect of the last layout control: its size comes from its Width/Height/MinHeight options
        // (0 where none is given); there is no layout pass headless, so it stands at the origin.
        public static Rect GetLastRect()
        {
            return lastRect;
        }
    }
}
