// Stand-in for UnityEngine.Object (headless engine stand-in; see README): names, Unity's
// destroyed-object null semantics, Destroy, Instantiate and FindObjectOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;
        private int instanceId;
        private string objectName;
        internal bool isDestroyed;

        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null && !ReferenceEquals(c.ownerGameObject, null))
                {
                    return c.ownerGameObject.name;
                }
                return objectName ?? string.Empty;
            }
            set
            {
                Component c = this as Component;
                if (c != null && !ReferenceEquals(c.ownerGameObject, null))
                {
                    c.ownerGameObject.name = value;
                }
                else
                {
                    objectName = value;
                }
            }
        }

        /// <summary>
        /// In Unity the hash code is the instance ID given when the object is created; here an ID
        /// is handed out only on the first call, so IDs follow the order of first calls.
        /// </summary>
        public override int GetHashCode()
        {
            if (instanceId == 0)
            {
                instanceId = ++nextInstanceId;
            }
            return instanceId;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.isDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // Takes effect at the end of the current frame (EngineLoop.RunFrame).
        public static void Destroy(Object obj)
        {
            EngineLoop.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineLoop.DestroyNow(obj);
        }

        // Scenes are never reloaded, so every object already survives.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object Instantiate(Object original)
        {
            return Serialization.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Serialization.Instantiate(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Serialization.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        // Copy of a non-GameObject asset (shallow, plus deep serialized fields for ScriptableObjects).
        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = 0;
            copy.isDestroyed = false;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = EngineLoop.FindActive(type, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> found = EngineLoop.FindActive(typeof(T), false);
            T[] result = new T[found.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (T)found[i];
            }
            return result;
        }
    }
}
