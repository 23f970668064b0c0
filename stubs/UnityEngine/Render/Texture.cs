// Stand-in for UnityEngine.Texture: only a size, no pixels (headless engine stand-in; see README).
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int w = 2;
        internal int h = 2;

        public virtual int width { get { return w; } }
        public virtual int height { get { return h; } }
    }
}
