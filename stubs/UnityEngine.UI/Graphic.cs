// Stand-in for UnityEngine.UI.Graphic (headless engine stand-in; see README).
// Keeps color, material and a CrossFadeAlpha fade; nothing is drawn. Serialized fields are those Unity
// serializes, so Instantiate copies them.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;
        [SerializeField]
        private Material m_Material;
        [SerializeField]
        private Color m_Color = Color.white;
        private float m_FadeFrom = 1f;
        private float m_FadeTo = 1f;
        private float m_FadeStart;
        private float m_FadeDuration;
        private bool m_FadeUnscaled;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // Without its own material a graphic uses the shared default UI material, as in Unity.
        public virtual Material material
        {
            get
            {
                if (m_Material != null)
                {
                    return m_Material;
                }
                if (s_DefaultMaterial == null)
                {
                    s_DefaultMaterial = new Material(Shader.Find("UI/Default"));
                }
                return s_DefaultMaterial;
            }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        // Fades the render alpha (not color.a) to alpha over duration seconds.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            m_FadeFrom = crossFadeAlpha;
            m_FadeTo = alpha;
            m_FadeUnscaled = ignoreTimeScale;
            m_FadeStart = Now();
            m_FadeDuration = duration;
        }

        // Stand-in only: the render alpha that CrossFadeAlpha has reached now (Unity's canvasRenderer.GetAlpha()).
        public float crossFadeAlpha
        {
            get
            {
                float t = m_FadeDuration <= 0f ? 1f : Mathf.Clamp01((Now() - m_FadeStart) / m_FadeDuration);
                return m_FadeFrom + (m_FadeTo - m_FadeFrom) * t;
            }
        }

        private float Now()
        {
            return m_FadeUnscaled ? Time.realtimeSinceStartup : Time.time;
        }

        // No canvas pixel snapping headless: points stay as they are.
        public Vector2 PixelAdjustPoint(Vector2 point)
        {
            return point;
        }

        // The default mesh: one quad over the rect, in the graphic's color.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            List<UIVertex> verts = new List<UIVertex>();
            Vector3[] corners =
            {
                new Vector3(r.xMin, r.yMin), new Vector3(r.xMin, r.yMax), new Vector3(r.xMax, r.yMax), new Vector3(r.xMax, r.yMin)
            };
            foreach (Vector3 corner in corners)
            {
                UIVertex v = new UIVertex();
                v.position = corner;
                v.color = color;
                verts.Add(v);
            }
            vh.Clear();
            vh.AddUIVertexStream(verts, new List<int> { 0, 1, 2, 2, 3, 0 });
        }
    }
}
