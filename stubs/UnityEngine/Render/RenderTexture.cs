// Stand-in for UnityEngine.RenderTexture (headless engine stand-in; see README).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            w = width;
            h = height;
        }

        public void Release() { }
    }
}
