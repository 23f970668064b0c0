// Stand-in for UnityEngine.MonoBehaviour, Coroutine and the yield instructions (headless engine
// stand-in; see README). EngineLoop calls the Unity messages and steps the coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        // True between OnEnable and OnDisable.
        internal bool enableSent;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            EngineLoop.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.finished = true;
            }
        }

        // Stops this behaviour's coroutines whose iterator method has that name.
        public void StopCoroutine(string methodName)
        {
            // Unity stops by name only the coroutines started through the string overload of
            // StartCoroutine; this stub stops any coroutine of this behaviour whose iterator
            // method has that name, whatever way it was started.
            foreach (Coroutine co in EngineLoop.coroutines)
            {
                if (ReferenceEquals(co.owner, this) && co.methodName == methodName)
                {
                    co.finished = true;
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool finished;
        internal object waitFor;
        internal int resumeFrame;
        internal double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            // Compiler-made iterators are named "<Method>d__N".
            string typeName = routine.GetType().Name;
            int end = typeName.IndexOf('>');
            methodName = typeName.StartsWith("<") && end > 0 ? typeName.Substring(1, end - 1) : typeName;
        }
    }
}
