// Stand-in for UnityEngine.TextureFormat, the values the game names (see README).
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5,
        PVRTC_RGBA4 = 33
    }
}
