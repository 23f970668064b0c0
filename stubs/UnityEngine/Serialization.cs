// Stand-in for the engine's serialization (headless engine stand-in; see README): serialized
// fields, Instantiate's copy, placeholder filling, and ScriptableObject assets read from JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Loader;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialization
    {
        // Placeholder objects this deep get no filled fields.
        private const int PlaceholderDepth = 3;
        private const int MaxNesting = 10;
        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, Type> concreteCache = new Dictionary<Type, Type>();
        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        // Parameterless constructor of any access; else the shortest one with default arguments;
        // else an uninitialised object.
        internal static object CreateInstance(Type type)
        {
            if (type.IsValueType || type.GetConstructor(AllInstance, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            ConstructorInfo best = null;
            foreach (ConstructorInfo c in type.GetConstructors(AllInstance))
            {
                if (best == null || c.GetParameters().Length < best.GetParameters().Length)
                {
                    best = c;
                }
            }
            if (best != null)
            {
                ParameterInfo[] ps = best.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
                }
                try
                {
                    return best.Invoke(args);
                }
                catch (TargetInvocationException)
                {
                }
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool HasSerializableFlag(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        // Unity's rules: primitives, enums, strings, engine objects, [Serializable] plain types,
        // and one-level arrays and Lists of those.
        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && IsSerializable(e);
            }
            // Structs outside UnityEngine count as serializable on the [Serializable] flag alone,
            // so flagged System structs such as DateTime, decimal and Guid pass here, whereas
            // Unity's serializer stores none of them.
            if (t.IsValueType)
            {
                return t.Namespace == "UnityEngine" || HasSerializableFlag(t);
            }
            return !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
                && HasSerializableFlag(t) && !(t.Namespace ?? string.Empty).StartsWith("System");
        }

        // Public or [SerializeField] instance fields, base classes' included.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AllInstance | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object copy = original.CloneAsset();
                if (original is ScriptableObject)
                {
                    CopyFields(original, copy, map, 0);
                }
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            root.name = source.name + "(Clone)";
            if (place)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            EngineLoop.RegisterClone(root);
            return map[original];
        }

        // Copies objects and transforms and makes blank components; no life cycle yet.
        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfFlag = src.activeSelfFlag;
            go.isPlaceholder = src.isPlaceholder;
            go.placeholderDepth = src.placeholderDepth;
            go.rectTransform.CopyFrom(src.rectTransform);
            if (parent != null)
            {
                go.rectTransform.parentTransform = parent;
                parent.children.Add(go.rectTransform);
            }
            map[src] = go;
            map[src.rectTransform] = go.rectTransform;
            foreach (Component c in src.components)
            {
                if (!(c is Transform) && !c.isDestroyed)
                {
                    Component copy = (Component)CreateInstance(c.GetType());
                    copy.ownerGameObject = go;
                    go.components.Add(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in src.rectTransform.children)
            {
                CloneTree(child.ownerGameObject, go.rectTransform, map);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CloneValue(f.GetValue(from), map, depth));
            }
        }

        // References into the cloned hierarchy point at the clones; lists, arrays and plain
        // [Serializable] objects are copied deeply.
        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            Object uo = value as Object;
            if (uo != null)
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            // A null reference to a plain [Serializable] object is copied as null; Unity's
            // serializer has no null for such fields, so a clone in Unity holds a fresh default
            // instance instead.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (depth > MaxNesting)
            {
                return null;
            }
            Type t = value.GetType();
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(CloneValue(item, map, depth + 1));
                }
                return copy;
            }
            object clone = CreateInstance(t);
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }

        // Before a placeholder's component wakes: null serialized fields of the game's own types get
        // blank objects (children carrying the component, blank assets, empty lists, "").
        internal static void FillPlaceholderFields(Component c, int depth)
        {
            if (depth < PlaceholderDepth)
            {
                FillObject(c, c.ownerGameObject, 0);
            }
        }

        private static void FillObject(object target, GameObject owner, int nesting)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if ((f.DeclaringType.Assembly != typeof(Object).Assembly || IsArt(f.FieldType)) && f.GetValue(target) == null)
                {
                    object blank = Blank(f.FieldType, f.Name, owner, nesting);
                    if (blank != null)
                    {
                        f.SetValue(target, blank);
                    }
                }
            }
        }

        // The stand-ins' own fields are filled only with missing art (a sprite, material, mesh,
        // clip, font, texture or animator controller), not with objects that change behaviour.
        private static bool IsArt(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)
                && !typeof(RenderTexture).IsAssignableFrom(t) && !t.IsAbstract;
        }

        private static object Blank(Type t, string name, GameObject owner, int nesting)
        {
            if (t == typeof(string))
            {
                return string.Empty;
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (IsList(t))
            {
                return Activator.CreateInstance(t);
            }
            if (t == typeof(GameObject))
            {
                return owner.CreateChildPlaceholder(name);
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                Type concrete = ConcreteComponentType(t);
                return concrete == null ? null : owner.CreateChildPlaceholder(name).GetComponent(concrete);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return t.IsAbstract ? null : BlankAsset(t, name);
            }
            if (nesting >= MaxNesting)
            {
                return null;
            }
            object o = CreateInstance(t);
            FillObject(o, owner, nesting + 1);
            return o;
        }

        internal static Object BlankAsset(Type t, string name)
        {
            Object o = (Object)CreateInstance(t);
            o.name = name;
            return o;
        }

        // A component class itself, or for an interface or abstract class the one concrete
        // component class in the loaded assemblies that implements it (if exactly one).
        internal static Type ConcreteComponentType(Type t)
        {
            if (!t.IsAbstract)
            {
                return typeof(Component).IsAssignableFrom(t) ? t : null;
            }
            Type found;
            if (concreteCache.TryGetValue(t, out found))
            {
                return found;
            }
            int count = 0;
            foreach (Type c in AllTypes())
            {
                if (!c.IsAbstract && !c.ContainsGenericParameters && typeof(Component).IsAssignableFrom(c) && t.IsAssignableFrom(c))
                {
                    found = c;
                    count++;
                }
            }
            found = count == 1 ? found : null;
            concreteCache[t] = found;
            return found;
        }

        // The assemblies loaded beside the engine (its load context), as the player loads the game's.
        private static IEnumerable<Assembly> GameAssemblies
        {
            get { return AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly).Assemblies; }
        }

        private static IEnumerable<Type> AllTypes()
        {
            foreach (Assembly a in GameAssemblies)
            {
                string n = a.GetName().Name;
                if (n.StartsWith("System") || n.StartsWith("Microsoft") || n == "netstandard" || n == "mscorlib")
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null)
                    {
                        yield return t;
                    }
                }
            }
        }

        // By full name, else by short name, in the loaded assemblies.
        internal static Type FindType(string name)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (Assembly a in GameAssemblies)
            {
                found = found ?? a.GetType(name);
            }
            if (found == null)
            {
                foreach (Type t in AllTypes())
                {
                    if (t.Name == name)
                    {
                        found = t;
                        break;
                    }
                }
            }
            typeCache[name] = found;
            return found;
        }

        // A ScriptableObject asset: a JSON object whose "class" names the class and whose other
        // keys are its serialized fields.
        internal static ScriptableObject ReadAsset(string json, string assetName)
        {
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                JsonElement root = doc.RootElement;
                JsonElement cls;
                Type type = root.ValueKind == JsonValueKind.Object && root.TryGetProperty("class", out cls) ? FindType(cls.GetString()) : null;
                if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    Debug.LogError("Resources: the asset '" + assetName + "' names no ScriptableObject class.");
                    return null;
                }
                ScriptableObject asset = (ScriptableObject)CreateInstance(type);
                ReadFields(asset, root);
                asset.name = assetName;
                return asset;
            }
        }

        // The prefab being read: a field value "./a/b" names a part of it (see ReadPrefab).
        private static GameObject prefabRoot;

        // A prefab: a placeholder GameObject. A file with content is a JSON object naming only what
        // the code finds by name or reads as data: "children" (names, or objects of this same form
        // with a "name") and "components" (objects whose "class" names the component and whose
        // other keys are its serialized fields; a Unity object field given as "./path" takes that
        // part of the prefab).
        internal static GameObject ReadPrefab(string json, string assetName)
        {
            GameObject prefab = Resources.PlaceholderPrefab(assetName);
            if (json.IndexOf('{') >= 0)
            {
                JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
                using (JsonDocument doc = JsonDocument.Parse(json, options))
                {
                    prefabRoot = prefab;
                    ReadPrefabPart(prefab, doc.RootElement);
                    prefabRoot = null;
                }
            }
            return prefab;
        }

        private static Object PrefabPart(string path, Type t)
        {
            GameObject part = path.Length == 2 ? prefabRoot : prefabRoot.transform.Find(path.Substring(2)).gameObject;
            return t == typeof(GameObject) || t == typeof(Object) ? part : t == typeof(Transform) ? part.transform : part.GetComponent(t);
        }

        private static void ReadPrefabPart(GameObject go, JsonElement spec)
        {
            JsonElement list;
            if (spec.TryGetProperty("active", out list))
            {
                go.activeSelfFlag = list.GetBoolean();
            }
            if (spec.TryGetProperty("components", out list))
            {
                foreach (JsonElement c in list.EnumerateArray())
                {
                    ReadFields(go.GetComponent(FindType(c.GetProperty("class").GetString())), c);
                }
            }
            if (spec.TryGetProperty("children", out list))
            {
                foreach (JsonElement c in list.EnumerateArray())
                {
                    bool named = c.ValueKind == JsonValueKind.String;
                    // A part that a field above already named (or filled) is the same part.
                    GameObject child = go.transform.Find(named ? c.GetString() : c.GetProperty("name").GetString()).gameObject;
                    if (!named)
                    {
                        ReadPrefabPart(child, c);
                    }
                }
            }
        }

        private static void ReadFields(object target, JsonElement obj)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                JsonElement v;
                // An auto-property's field goes by the property's name.
                string key = f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;
                if (obj.TryGetProperty(key, out v))
                {
                    f.SetValue(target, FromJson(v, f.FieldType));
                }
            }
        }

        private static object FromJson(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            if (t == typeof(bool))
            {
                return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            }
            if (t.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            }
            if (t.IsPrimitive)
            {
                long whole;
                object n = v.ValueKind == JsonValueKind.String ? v.GetString() : v.TryGetInt64(out whole) ? whole : (object)v.GetDouble();
                return Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v.ValueKind != JsonValueKind.String)
                {
                    return null;
                }
                return prefabRoot != null && v.GetString().StartsWith("./") ? PrefabPart(v.GetString(), t) : Resources.Load(v.GetString(), t);
            }
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList list = t.IsArray ? Array.CreateInstance(e, v.GetArrayLength()) : (IList)Activator.CreateInstance(t);
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                {
                    if (t.IsArray)
                    {
                        list[i++] = FromJson(item, e);
                    }
                    else
                    {
                        list.Add(FromJson(item, e));
                    }
                }
                return list;
            }
            object o = CreateInstance(t);
            ReadFields(o, v);
            return o;
        }
    }
}
