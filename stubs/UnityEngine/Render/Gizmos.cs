// Stand-in for UnityEngine.Gizmos: editor drawing, a no-op headless (see README).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
