// Stand-in for UnityEngine.UI.Image (headless engine stand-in; see README).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField]
        private float m_FillAmount = 1f;

        [field: SerializeField]
        public Sprite sprite { get; set; }

        // Kept in 0..1.
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
