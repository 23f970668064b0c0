// Stand-in for UnityEngine.GameObject (headless engine stand-in; see README): components, active
// state, messages, Find, and placeholders (objects that stand for editor-made scene objects and prefabs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly RectTransform rectTransform;
        internal bool activeSelfFlag = true;
        // Assets (loaded prefabs) are not in the scene and get no life cycle.
        internal bool isAsset;
        internal bool isPlaceholder;
        internal int placeholderDepth;

        public GameObject() : this("New Game Object", false)
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            tag = "Untagged";
            // Every object is given a RectTransform here and returns it as its transform, whereas
            // Unity gives a new GameObject a plain Transform unless a RectTransform is added.
            rectTransform = new RectTransform();
            rectTransform.ownerGameObject = this;
            components.Add(rectTransform);
            if (!asset)
            {
                EngineLoop.sceneObjects.Add(this);
            }
        }

        // Stand-in only: a scene object that stands for one the editor would have made (see README).
        public static GameObject CreatePlaceholder(string name)
        {
            GameObject go = new GameObject(name, false);
            go.isPlaceholder = true;
            return go;
        }

        internal GameObject CreateChildPlaceholder(string childName)
        {
            GameObject child = new GameObject(childName, isAsset);
            child.isPlaceholder = true;
            child.placeholderDepth = placeholderDepth + 1;
            child.rectTransform.SetParent(rectTransform, false);
            return child;
        }

        public Transform transform
        {
            get { return rectTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag { get; set; }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = rectTransform; t != null; t = t.parentTransform)
                {
                    if (!t.ownerGameObject.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
            {
                return;
            }
            activeSelfFlag = value;
            EngineLoop.RefreshHierarchy(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return rectTransform;
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && FindComponent(componentType, true) != null)
            {
                Debug.LogWarning("Can't add component '" + componentType.Name + "' to " + name + " because it already contains the same component.");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (FindComponent(req.m_Type0, false) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = (Component)Serialization.CreateInstance(componentType);
            c.ownerGameObject = this;
            components.Add(c);
            if (isPlaceholder)
            {
                Serialization.FillPlaceholderFields(c, placeholderDepth);
            }
            EngineLoop.ComponentAdded(c);
            return c;
        }

        // Finds a component without the placeholder's add-on-demand.
        internal Component FindComponent(Type type, bool exact)
        {
            foreach (Component c in components)
            {
                if (!c.isDestroyed && (exact ? c.GetType() == type : type.IsInstanceOfType(c)))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type, false);
            // A placeholder adds the missing component on demand, so the lookup succeeds where
            // Unity's GetComponent would give null, since Unity never adds a component while
            // looking one up.
            if (c == null && isPlaceholder)
            {
                Type concrete = Serialization.ConcreteComponentType(type);
                if (concrete != null)
                {
                    c = AddComponent(concrete);
                }
            }
            return c;
        }

        // By class name.
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!c.isDestroyed && c.GetType().Name == type)
                {
                    return c;
                }
            }
            Type t = isPlaceholder ? Serialization.FindType(type) : null;
            return t != null && typeof(Component).IsAssignableFrom(t) ? GetComponent(t) : null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in EngineLoop.Subtree(this))
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    Component c = go.FindComponent(typeof(T), false);
                    if (c != null)
                    {
                        return (T)(object)c;
                    }
                }
            }
            // A placeholder gives what it is asked for.
            return isPlaceholder ? GetComponent<T>() : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            foreach (GameObject go in EngineLoop.Subtree(this))
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (!c.isDestroyed && c is T)
                        {
                            result.Add((T)(object)c);
                        }
                    }
                }
            }
            // A placeholder gives what it is asked for.
            if (result.Count == 0 && isPlaceholder)
            {
                T own = GetComponent<T>();
                if (own != null)
                {
                    result.Add(own);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = rectTransform; t != null; t = t.parentTransform)
            {
                if (t.ownerGameObject.activeInHierarchy)
                {
                    Component c = t.ownerGameObject.FindComponent(typeof(T), false);
                    if (c != null)
                    {
                        return (T)(object)c;
                    }
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            EngineLoop.SendMessage(this, methodName, value, options);
        }

        // Active objects only; a name with '/' is a path ("/Root/Child" from a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in EngineLoop.sceneObjects.ToArray())
            {
                if (go.isDestroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.rectTransform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.ownerGameObject.name == parts[i])
                {
                    t = t.parentTransform;
                    i--;
                }
                if (i < 0 && (!name.StartsWith("/") || t == null))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.sceneObjects.ToArray())
            {
                // Any tag string is accepted and compared as given, so a tag that no object
                // carries just gives null here, unlike Unity, which throws for a tag not defined
                // in the project.
                if (!go.isDestroyed && go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
