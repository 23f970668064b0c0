// Stand-in for UnityEngine.Material: keeps the values set on it, by property id (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();

        // For blank placeholders (made by reflection): missing art, with a blank texture.
        Material() : this(Shader.Find("Standard"))
        {
            mainTexture = (Texture)System.Activator.CreateInstance(typeof(Texture2D), true);
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        // Copies shader and values (Renderer.material makes its own copy this way).
        internal Material(Material source) : this(source.shader)
        {
            name = source.name;
            foreach (KeyValuePair<int, object> kv in source.values)
            {
                values[kv.Key] = kv.Value;
            }
        }

        public Shader shader { get; set; }

        public Texture mainTexture
        {
            get { return Get<Texture>(Shader.PropertyToID("_MainTex"), null); }
            set { values[Shader.PropertyToID("_MainTex")] = value; }
        }

        public Color color
        {
            get { return Get(Shader.PropertyToID("_Color"), Color.white); }
            set { values[Shader.PropertyToID("_Color")] = value; }
        }

        // The stand-in's shaders have _MainTex and _Color, plus whatever was set.
        public bool HasProperty(string propertyName)
        {
            return propertyName == "_MainTex" || propertyName == "_Color" || values.ContainsKey(Shader.PropertyToID(propertyName));
        }

        public void SetFloat(string propertyName, float value) { values[Shader.PropertyToID(propertyName)] = value; }
        public void SetInt(int nameID, int value) { values[nameID] = value; }
        public void SetVector(int nameID, Vector4 value) { values[nameID] = value; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { values[Shader.PropertyToID(propertyName + "_ST.offset")] = offset; }

        T Get<T>(int nameID, T fallback)
        {
            object v;
            return values.TryGetValue(nameID, out v) && v is T ? (T)v : fallback;
        }
    }
}
