// Stand-in for UnityEngine.Camera (headless engine stand-in; see README): an orthographic camera
// that maps screen, viewport and world points from its transform.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const float NearClipPlane = 0.3f;

        [SerializeField]
        private float m_OrthographicSize = 5f;
        [SerializeField]
        private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField]
        private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField]
        private RenderTexture m_TargetTexture;

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Object o in EngineLoop.FindActive(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public Color backgroundColor
        {
            get { return m_BackgroundColor; }
            set { m_BackgroundColor = value; }
        }

        public CameraClearFlags clearFlags
        {
            get { return m_ClearFlags; }
            set { m_ClearFlags = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        // World units per screen pixel: the view is 2 * orthographicSize tall.
        private float UnitsPerPixel
        {
            // Always the Screen size, even with a targetTexture; Unity measures against the
            // camera's pixel rect, which follows a target texture.
            get { return 2f * m_OrthographicSize / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float upp = UnitsPerPixel;
            // Maps as an orthographic camera whatever its settings; Unity uses the perspective
            // projection for a perspective camera.
            Vector3 local = new Vector3((position.x - Screen.width / 2f) * upp, (position.y - Screen.height / 2f) * upp, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float upp = UnitsPerPixel;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / upp + Screen.width / 2f, local.y / upp + Screen.height / 2f, local.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }

        // From the near plane along the camera's forward.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, NearClipPlane)), transform.forward);
        }
    }
}
