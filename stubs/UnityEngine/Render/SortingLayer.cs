// Stand-in for UnityEngine.SortingLayer: a stable id per layer name, "Default" is 0 (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            int id = names.IndexOf(name);
            if (id < 0)
            {
                id = names.Count;
                names.Add(name);
            }
            return id;
        }
    }
}
