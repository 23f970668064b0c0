// Stand-in for UnityEngine.UI.VertexHelper: what a Graphic fills its mesh through; nothing is kept (headless engine stand-in; see README).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear()
        {
        }

        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
        }
    }
}
