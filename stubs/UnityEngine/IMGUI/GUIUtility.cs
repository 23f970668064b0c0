// Stand-in for UnityEngine.GUIUtility (IMGUI; headless engine stand-in; see README).
namespace UnityEngine
{
    public class GUIUtility
    {
        // The control that holds the mouse; 0 = none. Nothing grabs it headless unless the host or a test sets it.
        public static int hotControl { get; set; }
    }
}
