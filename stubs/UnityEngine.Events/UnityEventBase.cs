// Stand-in for UnityEngine.Events.UnityEventBase: the listener list shared by all UnityEvents
// (headless engine stand-in; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> m_Calls = new List<Delegate>();

        // The calls wired in the editor (a prefab's data); they run before the listeners added in code.
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        protected void InvokePersistentCalls(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls)
            {
                call.Invoke(args);
            }
        }

        protected void AddCall(Delegate call)
        {
            m_Calls.Add(call);
        }

        // Removes every registration of the same target and method, as Unity does.
        protected void RemoveCall(Delegate call)
        {
            m_Calls.RemoveAll(d => d.Equals(call));
        }

        // A snapshot, so listeners added or removed during Invoke take effect on the next Invoke.
        protected Delegate[] GetCalls()
        {
            return m_Calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }
    }

    // A public method, by name, of the target component (or of the components of a target GameObject).
    [Serializable]
    public class PersistentCall
    {
        [SerializeField]
        private Object m_Target;
        [SerializeField]
        private string m_MethodName;

        internal void Invoke(object[] args)
        {
            GameObject go = m_Target as GameObject;
            object[] targets = go != null ? (object[])go.GetComponentsInChildren<Component>(true) : new object[] { m_Target };
            foreach (object target in targets)
            {
                foreach (System.Reflection.MethodInfo m in target.GetType().GetMethods())
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == m_MethodName && (count == args.Length || count == 0))
                    {
                        m.Invoke(target, count == 0 ? null : args);
                        return;
                    }
                }
            }
        }
    }
}
