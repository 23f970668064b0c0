// Stand-in for UnityEngine.Resources, TextAsset, ScriptableObject and AssetBundle (headless engine
// stand-in; see README). Assets come from the Resources folder beside the program; missing art
// and prefabs are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        // Loaded prefab assets, for FindObjectsOfTypeAll.
        internal static readonly List<GameObject> assetObjects = new List<GameObject>();

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // A file "<path>.asset" is a ScriptableObject (JSON), "<path>.prefab" a placeholder prefab
        // (see Serialization.ReadPrefab), "<path>.wav" a sound (blank: nothing is played), any other
        // file a TextAsset. With no file (or one of another type), a
        // GameObject or component type gets a placeholder prefab, other asset types a blank asset
        // named after the path; TextAsset, ScriptableObject and untyped loads get null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            Type type = systemTypeInstance ?? typeof(Object);
            // Only the first file whose name matches the path is tried, whatever its extension;
            // Unity picks, among same-named assets, one of the requested type.
            Object asset = LoadFile(path);
            if (asset is GameObject && typeof(Component).IsAssignableFrom(type))
            {
                return ((GameObject)asset).GetComponent(type);
            }
            if (asset != null && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            // Unity returns null for a missing asset; here a GameObject or component type gets a
            // cached placeholder prefab instead.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = (GameObject)Cached("prefab:" + path, () => PlaceholderPrefab(LastPart(path)));
                return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            if (type == typeof(Object) || type.IsAbstract || typeof(TextAsset).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return null;
            }
            // A missing asset of another concrete type also gets a blank one here, where Unity
            // gives null.
            return Cached("blank:" + type.FullName + ":" + path, () => Serialization.BlankAsset(type, LastPart(path)));
        }

        // Every asset of type T in the folder (or the file) at path.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            string dir = Resolve(Root, path.Split('/', StringSplitOptions.RemoveEmptyEntries), true);
            if (dir != null)
            {
                foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    string rel = Path.GetRelativePath(Root, file);
                    T asset = file.EndsWith(".meta") ? null : LoadFile(Path.ChangeExtension(rel, null).Replace('\\', '/')) as T;
                    if (asset != null)
                    {
                        result.Add(asset);
                    }
                }
            }
            else if (LoadFile(path) is T)
            {
                result.Add((T)LoadFile(path));
            }
            return result.ToArray();
        }

        // Scene objects (inactive ones too) and loaded prefab assets.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            // Only GameObjects and components are gathered; Unity also returns other loaded
            // objects, such as materials, textures and meshes.
            List<T> result = new List<T>();
            List<GameObject> roots = new List<GameObject>(EngineLoop.sceneObjects);
            foreach (GameObject asset in assetObjects)
            {
                roots.AddRange(EngineLoop.Subtree(asset));
            }
            foreach (GameObject go in roots)
            {
                if (go.isDestroyed)
                {
                    continue;
                }
                if (go is T)
                {
                    result.Add(go as T);
                }
                foreach (Component c in go.components)
                {
                    if (c is T)
                    {
                        result.Add(c as T);
                    }
                }
            }
            return result.ToArray();
        }

        internal static GameObject PlaceholderPrefab(string name)
        {
            GameObject prefab = new GameObject(name, true);
            prefab.isPlaceholder = true;
            assetObjects.Add(prefab);
            return prefab;
        }

        private static string LastPart(string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        private static Object Cached(string key, Func<Object> make)
        {
            Object o;
            if (!cache.TryGetValue(key, out o))
            {
                o = make();
                cache[key] = o;
            }
            return o;
        }

        internal static Object LoadFile(string path)
        {
            string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string file = parts.Length == 0 ? null : Resolve(Root, parts, false);
            if (file == null)
            {
                return null;
            }
            return Cached("file:" + file, () =>
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (file.EndsWith(".asset", StringComparison.OrdinalIgnoreCase))
                {
                    return Serialization.ReadAsset(File.ReadAllText(file), name);
                }
                if (file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
                {
                    return Serialization.ReadPrefab(File.ReadAllText(file), name);
                }
                if (file.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
                {
                    return Serialization.BlankAsset(typeof(AudioClip), name);
                }
                TextAsset text = new TextAsset(File.ReadAllBytes(file));
                text.name = name;
                return text;
            });
        }

        // Case-insensitive walk down the folders; the last part is a folder or a file (any
        // extension but .meta).
        private static string Resolve(string dir, string[] parts, bool folder)
        {
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir))
                {
                    return null;
                }
                bool last = i == parts.Length - 1;
                string next = null;
                IEnumerable<string> entries = last && !folder ? Directory.EnumerateFiles(dir) : Directory.EnumerateDirectories(dir);
                foreach (string e in entries)
                {
                    string n = last && !folder ? Path.GetFileNameWithoutExtension(e) : Path.GetFileName(e);
                    if (string.Equals(n, parts[i], StringComparison.OrdinalIgnoreCase) && !e.EndsWith(".meta"))
                    {
                        next = e;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                dir = next;
            }
            return folder && !Directory.Exists(dir) ? null : dir;
        }

        internal static void Reset()
        {
            cache.Clear();
            assetObjects.Clear();
        }
    }

    // A placeholder bundle: its asset of any name is the prefab spec "bundles/<name>" of the Resources
    // folder where there is one, else a placeholder prefab named so.
    public class AssetBundle : Object
    {
        private readonly string mainAsset;
        private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

        internal AssetBundle(string mainAsset)
        {
            this.mainAsset = mainAsset;
            name = mainAsset;
        }

        public string[] GetAllAssetNames()
        {
            // Just one name is listed; Unity lists every asset in the bundle, as lower-case paths.
            return new[] { mainAsset };
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            GameObject prefab;
            if (!prefabs.TryGetValue(name, out prefab))
            {
                // A name with no file still yields a placeholder prefab, where Unity returns null
                // for an asset not in the bundle.
                prefab = Resources.LoadFile("bundles/" + name) as GameObject ?? Resources.PlaceholderPrefab(name);
                prefabs[name] = prefab;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return prefab.GetComponent(type);
            }
            return type.IsAssignableFrom(typeof(GameObject)) ? prefab : null;
        }

        // Unload(true) also destroys the assets loaded from it.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (GameObject prefab in prefabs.Values)
                {
                    EngineLoop.DestroyNow(prefab);
                }
            }
            prefabs.Clear();
            isDestroyed = true;
        }
    }
}
