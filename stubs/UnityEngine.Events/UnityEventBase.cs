// Stand-in for UnityEngine.Events.UnityEventBase: the listener list shared by all UnityEvents
// (headless engine stand-in; see README), and the persistent calls the inspector wires.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> m_Calls = new List<Delegate>();

        // The calls wired in the inspector (a prefab spec's "m_PersistentCalls"); they are not
        // runtime listeners, so RemoveAllListeners keeps them, as in Unity.
        [SerializeField]
        private PersistentCallGroup m_PersistentCalls = new PersistentCallGroup();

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

        // The persistent calls run before the runtime listeners, as in Unity. A target given as a
        // GameObject is searched for a component with a public method of that name, taking no
        // argument or the event's one argument.
        protected void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.m_Calls)
            {
                Component[] targets = call.m_Target is GameObject go ? go.components.ToArray()
                    : call.m_Target is Component c ? new[] { c } : new Component[0];
                foreach (Component target in targets)
                {
                    MethodInfo m = target.GetType().GetMethod(call.m_MethodName, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null)
                        ?? (args.Length == 1 && args[0] != null ? target.GetType().GetMethod(call.m_MethodName, BindingFlags.Instance | BindingFlags.Public, null, new[] { args[0].GetType() }, null) : null);
                    if (m != null)
                    {
                        try
                        {
                            m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                        }
                        catch (TargetInvocationException e)
                        {
                            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        }
                        break;
                    }
                }
            }
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }
    }

    [Serializable]
    internal class PersistentCallGroup
    {
        [SerializeField]
        internal List<PersistentCall> m_Calls = new List<PersistentCall>();
    }

    [Serializable]
    internal class PersistentCall
    {
        [SerializeField]
        internal Object m_Target;
        [SerializeField]
        internal string m_MethodName = string.Empty;
    }
}
