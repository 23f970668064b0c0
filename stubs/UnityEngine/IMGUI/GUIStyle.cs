// Stand-in for UnityEngine.GUIStyle (IMGUI; headless engine stand-in; see README).
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize { get; set; }

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
        }
    }
}
