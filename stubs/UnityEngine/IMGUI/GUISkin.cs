// Stand-in for UnityEngine.GUISkin (IMGUI; headless engine stand-in; see README).
namespace UnityEngine
{
    public class GUISkin
    {
        public GUIStyle button { get; set; } = new GUIStyle();
    }
}
