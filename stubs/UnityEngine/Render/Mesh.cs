// Stand-in for UnityEngine.Mesh: keeps the geometry it is given, draws nothing (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];

        public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            colors = new Color[0];
        }

        // Render-side hints: nothing to do headless.
        public void MarkDynamic() { }
        public void Optimize() { }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void UploadMeshData(bool markNoLongerReadable) { }
    }
}
