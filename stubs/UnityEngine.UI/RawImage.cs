// Stand-in for UnityEngine.UI.RawImage (headless engine stand-in; see README).
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [field: SerializeField]
        public Texture texture { get; set; }
    }
}
