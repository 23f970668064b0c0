// Stand-in for UnityEngine.EventSystems.EventSystem (headless engine stand-in; see README).
// There is no pointer raycasting: whether a pointer is over the UI is set by the host or a test.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        private bool m_PointerOverGameObject;

        // The enabled event system of the scene; one is created if the scene has none.
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    s_Current = FindObjectOfType<EventSystem>();
                }
                if (s_Current == null)
                {
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
        }

        // Stand-in only: what IsPointerOverGameObject answers from now on (false at first).
        public void SetPointerOverGameObject(bool isOver)
        {
            m_PointerOverGameObject = isOver;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return m_PointerOverGameObject;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (s_Current == null)
            {
                s_Current = this;
            }
        }

        protected override void OnDisable()
        {
            if (s_Current == this)
            {
                s_Current = null;
            }
            base.OnDisable();
        }
    }
}
