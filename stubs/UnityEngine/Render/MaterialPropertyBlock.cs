// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer overrides, kept by name (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { floats[name] = value; }

        // Renderer.Get/SetPropertyBlock copy the values across.
        internal void CopyFrom(MaterialPropertyBlock other)
        {
            floats.Clear();
            foreach (KeyValuePair<string, float> kv in other.floats)
            {
                floats[kv.Key] = kv.Value;
            }
        }
    }
}
