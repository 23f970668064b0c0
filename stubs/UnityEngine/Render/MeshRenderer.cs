// Stand-in for UnityEngine.MeshRenderer (headless engine stand-in; see README).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
