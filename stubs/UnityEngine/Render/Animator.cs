// Stand-in for UnityEngine.Animator and RuntimeAnimatorController: keeps parameters and the played state (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        [SerializeField]
        RuntimeAnimatorController m_Controller;

        // Bools and triggers; a trigger stays set until reset (no state machine consumes it).
        readonly Dictionary<string, bool> m_Params = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }

        // Stand-in for tests: the state last given to Play.
        public string currentState { get; private set; }

        public void Play(string stateName, int layer) { currentState = stateName; }
        public void SetTrigger(string name) { m_Params[name] = true; }
        public void ResetTrigger(string name) { m_Params[name] = false; }
        public void SetBool(string name, bool value) { m_Params[name] = value; }

        // Reads bools and triggers, as in Unity (src/ doesn't call it).
        public bool GetBool(string name) { bool v; return m_Params.TryGetValue(name, out v) && v; }
    }
}
