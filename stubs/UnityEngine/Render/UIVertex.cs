// Stand-in for UnityEngine.UIVertex and UILineInfo, the output of TextGenerator (see README).
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
    }
}
