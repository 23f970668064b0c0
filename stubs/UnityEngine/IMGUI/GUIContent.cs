// Stand-in for UnityEngine.GUIContent (IMGUI; headless engine stand-in; see README).
namespace UnityEngine
{
    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent(string.Empty);

        public string text { get; set; }

        public GUIContent(string text) : this(text, string.Empty)
        {
        }

        public GUIContent(string text, string tooltip)
        {
            this.text = text;
        }
    }
}
