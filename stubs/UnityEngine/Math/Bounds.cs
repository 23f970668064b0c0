// Stand-in for UnityEngine.Bounds, an axis-aligned box (headless engine stand-in; see README).
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.size = size;
        }

        public Vector3 extents { get { return size * 0.5f; } }
    }
}
