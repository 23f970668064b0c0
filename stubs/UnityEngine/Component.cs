// Stand-in for UnityEngine.Component and Behaviour (headless engine stand-in; see README).
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject ownerGameObject;

        public GameObject gameObject
        {
            // Still answers once the component is destroyed; Unity throws a
            // MissingReferenceException there.
            get { return ownerGameObject; }
        }

        public Transform transform
        {
            get { return ownerGameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return ownerGameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return ownerGameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return ownerGameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return ownerGameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return ownerGameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return ownerGameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            EngineLoop.SendMessage(ownerGameObject, methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            EngineLoop.BroadcastMessage(ownerGameObject, methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    MonoBehaviour mb = this as MonoBehaviour;
                    if (mb != null)
                    {
                        EngineLoop.RefreshEnabled(mb);
                    }
                }
            }
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
