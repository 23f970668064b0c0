// Stand-in for UnityEngine.UI.MaskableGraphic: the base of Text, Image and RawImage; there is no masking headless (see README).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
