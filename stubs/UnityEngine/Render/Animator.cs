// Stand-in for UnityEngine.Animator and RuntimeAnimatorController: keeps the controller; plays nothing (see README).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        [SerializeField]
        RuntimeAnimatorController m_Controller;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }

        /// <summary>
        /// These four are empty here, whereas in Unity they change the animator's state.
        /// </summary>
        public void Play(string stateName, int layer) { }
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
    }
}
