// Stand-in for UnityEngine.Font: a named font; glyph sizes come from TextGenerator (see README).
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
