// Stand-in for UnityEngine.LayerMask: Unity's builtin layers; a new name takes the next free user layer (see README).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = Names();

        static string[] Names()
        {
            string[] n = new string[32];
            Array.Fill(n, "");
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            return n;
        }

        // -1 for an empty name or when every user layer (8..31) is taken.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int i = Array.IndexOf(names, layerName);
            if (i < 0)
            {
                i = Array.IndexOf(names, "", 8);
                if (i >= 0)
                {
                    names[i] = layerName;
                }
            }
            return i;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < names.Length ? names[layer] : "";
        }
    }
}
