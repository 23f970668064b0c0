// Stand-in only: the engine's frame loop, scene registry and message dispatch (headless engine
// stand-in; see README). The host and the tests drive the game through EngineLoop's public members.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> messages = new Dictionary<(Type, string, Type), MethodInfo>();
        private const BindingFlags DeclaredMembers = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static double fixedAccumulator;

        private sealed class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public double time;
        }

        // Set by Application.Quit(); the host reads it to stop.
        public static bool QuitRequested { get; internal set; }

        // Runs one frame: Start, FixedUpdate (per fixed step), Update, coroutines, Invokes,
        // LateUpdate, OnGUI, then the destroys of the frame.
        public static void RunFrame(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.frameDelta;
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixedStep();
                Broadcast("FixedUpdate");
                Time.inFixedStep = false;
            }
            Broadcast("Update");
            RunCoroutines();
            RunInvokes();
            Broadcast("LateUpdate");
            // OnGUI runs once per frame here; Unity calls it several times a frame, once per GUI
            // event such as layout and repaint.
            Broadcast("OnGUI");
            ProcessDestroys();
        }

        // OnApplicationQuit to every behaviour, as the engine does when the player quits.
        public static void Quit()
        {
            // Only OnApplicationQuit is sent; when a Unity player quits, OnDisable and OnDestroy
            // follow for the scene's behaviours.
            SendToAll("OnApplicationQuit", null, null);
        }

        // OnApplicationPause(paused) to every behaviour.
        public static void Pause(bool paused)
        {
            SendToAll("OnApplicationPause", typeof(bool), paused);
        }

        // Destroys every scene object and resets time, input, PlayerPrefs (reloaded from file on
        // next use), Resources' cache, Application state and its log listeners, and Social.
        public static void Reset()
        {
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (!go.isDestroyed && go.rectTransform.parentTransform == null)
                {
                    DestroyNow(go);
                }
            }
            sceneObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            fixedAccumulator = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Unload();
            Application.Reset();
            Resources.Reset();
            Social.Reset();
        }

        // Touches seen by Input during the next frame only.
        public static void SetTouches(params Touch[] touches)
        {
            Input.pendingTouches = touches;
        }

        // Held until released; GetMouseButtonDown/Up report the frame where it changed.
        public static void SetMouseButton(int button, bool pressed)
        {
            Input.heldButtons[button] = pressed;
        }

        private static bool IsLive(MonoBehaviour b)
        {
            return !b.isDestroyed && b.enabled && b.ownerGameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (!b.started && b.awoken && IsLive(b))
                    {
                        b.started = true;
                        any = true;
                        Call(b, "Start");
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            // Behaviours run in the order they joined the list; in Unity the order between scripts
            // follows the Script Execution Order settings.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && IsLive(b))
                {
                    Call(b, message);
                }
            }
        }

        private static void SendToAll(string message, Type argType, object arg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.isDestroyed && b.awoken && b.ownerGameObject.activeInHierarchy)
                {
                    MethodInfo m = FindMessage(b.GetType(), message, argType);
                    if (m != null)
                    {
                        InvokeSafe(b, m, argType == null ? null : new[] { arg });
                    }
                }
            }
        }

        internal static void Call(MonoBehaviour b, string message)
        {
            MethodInfo m = FindMessage(b.GetType(), message, null);
            if (m != null)
            {
                // The return value is dropped, so a Start declared as IEnumerator never runs its
                // body; Unity runs such a Start as a coroutine.
                InvokeSafe(b, m, null);
            }
        }

        // A Unity message: a method of that name (any access, inherited) with no parameter or
        // the one given.
        internal static MethodInfo FindMessage(Type type, string name, Type argType)
        {
            MethodInfo m;
            if (messages.TryGetValue((type, name, argType), out m))
            {
                return m;
            }
            Type[] signature = argType == null ? Type.EmptyTypes : new[] { argType };
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, DeclaredMembers, null, signature, null);
            }
            messages[(type, name, argType)] = m;
            return m;
        }

        // An exception is logged and play goes on, as in the engine.
        internal static object InvokeSafe(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        // A behaviour just added to a GameObject: Awake/OnEnable now if the object is active.
        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || c.ownerGameObject.isAsset)
            {
                return;
            }
            behaviours.Add(b);
            if (c.ownerGameObject.activeInHierarchy)
            {
                Awaken(b);
            }
        }

        // A freshly cloned hierarchy joins the scene: Awake/OnEnable for its active parts.
        internal static void RegisterClone(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour)
                    {
                        behaviours.Add((MonoBehaviour)c);
                    }
                }
            }
            RefreshHierarchy(root);
        }

        private static void Awaken(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            RefreshEnabled(b);
        }

        internal static void RefreshEnabled(MonoBehaviour b)
        {
            bool live = b.awoken && IsLive(b);
            if (live && !b.enableSent)
            {
                b.enableSent = true;
                Call(b, "OnEnable");
            }
            else if (!live && b.enableSent)
            {
                b.enableSent = false;
                Call(b, "OnDisable");
            }
        }

        // After an active-state change of root: Awake/OnEnable or OnDisable (and coroutines
        // stopped) for the behaviours below it.
        internal static void RefreshHierarchy(GameObject root)
        {
            if (root.isAsset)
            {
                return;
            }
            foreach (GameObject go in Subtree(root))
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || b.isDestroyed)
                    {
                        continue;
                    }
                    if (active)
                    {
                        Awaken(b);
                    }
                    else
                    {
                        RefreshEnabled(b);
                        StopCoroutines(b);
                    }
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(root.rectTransform, list);
            return list;
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.ownerGameObject);
            foreach (Transform c in t.children)
            {
                Collect(c, list);
            }
        }

        internal static List<Object> FindActive(Type type, bool firstOnly)
        {
            List<Object> result = new List<Object>();
            for (int i = 0; i < sceneObjects.Count && !(firstOnly && result.Count > 0); i++)
            {
                GameObject go = sceneObjects[i];
                if (go.isDestroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (!c.isDestroyed && type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                    }
                }
            }
            return result;
        }

        internal static void SendMessage(GameObject go, string method, object value, SendMessageOptions options)
        {
            bool received = go.activeInHierarchy && Deliver(go, method, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + method + " has no receiver!");
            }
        }

        internal static void BroadcastMessage(GameObject go, string method, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in Subtree(go))
            {
                if (g.activeInHierarchy && Deliver(g, method, value))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + method + " has no receiver!");
            }
        }

        private static bool Deliver(GameObject go, string method, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                MethodInfo m = b == null || b.isDestroyed ? null : FindReceiver(b.GetType(), method, value);
                if (m != null)
                {
                    received = true;
                    InvokeSafe(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            return received;
        }

        private static MethodInfo FindReceiver(Type type, string name, object value)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(DeclaredMembers))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        internal static void Step(Coroutine co)
        {
            if (co.finished)
            {
                return;
            }
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                co.finished = true;
                return;
            }
            co.waitFor = co.routine.Current;
            co.resumeFrame = Time.frameCount + 1;
            WaitForSeconds wait = co.waitFor as WaitForSeconds;
            if (wait != null)
            {
                co.resumeTime = Time.frameTime + wait.seconds;
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (Time.frameCount < co.resumeFrame)
            {
                return false;
            }
            if (co.waitFor is WaitForSeconds)
            {
                return Time.frameTime >= co.resumeTime - 1e-5;
            }
            WWW www = co.waitFor as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            // Any other yielded value resumes on the next frame; Unity resumes WaitForEndOfFrame
            // at the frame's end, WaitForFixedUpdate after the next fixed step, and a custom yield
            // instruction only once keepWaiting turns false.
            Coroutine other = co.waitFor as Coroutine;
            return other == null || other.finished;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.finished && Object.IsNull(co.owner))
                {
                    co.finished = true;
                }
                if (!co.finished && Ready(co))
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(c => c.finished);
        }

        private static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, b))
                {
                    co.finished = true;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float delay)
        {
            invokes.Add(new PendingInvoke { target = b, method = method, time = Time.frameTime + delay });
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke p in invokes.ToArray())
            {
                if (Object.IsNull(p.target))
                {
                    invokes.Remove(p);
                }
                else if (Time.frameTime >= p.time - 1e-5)
                {
                    invokes.Remove(p);
                    MethodInfo m = FindMessage(p.target.GetType(), p.method, null);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + p.target.GetType().Name + "." + p.method + " couldn't be called.");
                    }
                    else
                    {
                        InvokeSafe(p.target, m, null);
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object o)
        {
            if (!Object.IsNull(o) && destroyQueue.FindIndex(x => ReferenceEquals(x, o)) < 0)
            {
                destroyQueue.Add(o);
            }
        }

        private static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            behaviours.RemoveAll(b => b.isDestroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o))
            {
                return;
            }
            GameObject go = o as GameObject;
            Component c = o as Component;
            if (go != null)
            {
                DestroyGameObject(go);
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component of '" + o.name + "' is not allowed.");
            }
            else if (c != null)
            {
                Teardown(c);
                c.isDestroyed = true;
                RemoveRef(c.ownerGameObject.components, c);
            }
            else
            {
                o.isDestroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = Subtree(go);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.enableSent && !b.isDestroyed)
                    {
                        b.enableSent = false;
                        Call(b, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!c.isDestroyed)
                    {
                        Teardown(c);
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components)
                {
                    c.isDestroyed = true;
                }
                g.isDestroyed = true;
                RemoveRef(sceneObjects, g);
            }
            Transform parent = go.rectTransform.parentTransform;
            if (parent != null)
            {
                RemoveRef(parent.children, go.rectTransform);
            }
        }

        // OnDisable (if enabled) and OnDestroy (if awoken); stops its coroutines.
        private static void Teardown(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
            {
                return;
            }
            if (b.enableSent)
            {
                b.enableSent = false;
                Call(b, "OnDisable");
            }
            if (b.awoken)
            {
                Call(b, "OnDestroy");
            }
            StopCoroutines(b);
        }

        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0)
            {
                list.RemoveAt(i);
            }
        }
    }
}
