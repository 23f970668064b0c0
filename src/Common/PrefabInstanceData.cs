/*
 * Request and result record for instantiating a prefab: the loader reads the path and the parent,
 * stores the created object in gameObjectResult and hands the record to callback.
 */
using System;
using UnityEngine;

namespace Common
{
    public class PrefabInstanceData
    {
        public string path = string.Empty;
        public Action<PrefabInstanceData> callback = a => { };

        public object parametr;

        public GameObject gameObjectResult;

        public Vector3 initialScale = Vector3.one;

        public string ResourcePath
        {
            set { path = value; }
            get
            {
                // Paths are joined with no separator, e.g. path "/ui.bundle" gives
                // streamingAssetsPath + "/ui.bundle", so the stored path should start with one.
                if (isStreaming)
                {
                    return FileUtils.GetStreamingAssetPath() + path;
                }
                return path;
            }
        }

        public Transform parent;
        public bool isStreaming = true;
    }
}
