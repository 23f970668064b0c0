/*
 * Maps resource names to ResourceItem entries stored in a ScriptableObject asset and turns each
 * entry's Path into a usable path by where the resource lives. The static accessors load the asset
 * from Resources on first use and build a name-keyed dictionary from the serialized list. Every
 * later lookup is answered from that dictionary.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;

namespace Common
{
    [Serializable]
    public class ResourceItem
    {
        [SerializeField]
        public bool isCached;
        [SerializeField]
        public string Name = string.Empty;
        [SerializeField]
        public string Path = string.Empty;
        [SerializeField]
        public string BandleName = string.Empty;
        [SerializeField]
        public ResourceDest from = ResourceDest.streaming;
        /// <summary>
        /// Prefixes Path with the streaming-assets or persistent-data directory by source; any
        /// other source returns Path unchanged.
        /// </summary>
        public string GetPathByDestination() {
           
            switch(from) {
                
                case ResourceDest.streaming: return FileUtils.GetStreamingAssetPath() + "/" + Path;

                case ResourceDest.external: return FileUtils.GetPersistentAssetPath() + "/" + Path;

                default: return Path;
            }
        }
    }

	public class ResourcesConfig : ScriptableObject, IResourcesConfig
    {
        [SerializeField]
        public List<ResourceItem> resources = new List<ResourceItem>();
		/// <summary>
		/// Not serialized; Init rebuilds it from resources after the asset is loaded.
		/// </summary>
		private Dictionary<string, ResourceItem> _dicResources = new Dictionary<string, ResourceItem>();

        private static ResourcesConfig _instance = null;
        /// <summary>
        /// Loads and indexes the asset before the first lookup; later calls reuse the cached
        /// instance.
        /// </summary>
        private static ResourcesConfig Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Resources.Load("configs/resourcesconfig") as ResourcesConfig;
                    if (_instance == null)
                    {
                        Debug.LogError("#######  _instance == null");
                    }

                    _instance.Init();
                }

                return _instance;
            }
        }
		public static ResourceItem GetItem(string key)
		{
            if (Instance._dicResources.ContainsKey(key))
                return Instance._dicResources[key];

            return null;
		}

		/// <summary>
		/// Unknown keys give string.Empty. For an external item, Path "bundles/ui/main" becomes
		/// GetDataPath() + "ui/main"; for a streaming item the same Path gives "/bundles/ui/main".
		/// </summary>
		public static string GetPath(string key)
		{
			if (Instance._dicResources.ContainsKey(key))
			{
				ResourceItem ri = Instance._dicResources[key];
				string path = ri.Path;

				if(ri.from == ResourceDest.external) {
					path = FileUtils.GetDataPath() + path.Replace("bundles/", string.Empty);
				}

				if(ri.from == ResourceDest.streaming) {
					path = "/" + path;
				}

				return path;
			}

			return string.Empty;
		}

		private void Init()
		{
			
            _dicResources.Clear();

			for (int i = 0; i < resources.Count; i++)
			{
				ResourceItem ri = resources[i];
				// The first entry with a given Name wins; later duplicates are logged and skipped.
				if (!_dicResources.ContainsKey(ri.Name))
				{
					_dicResources.Add(ri.Name, ri);
				}else {
                    Debug.LogWarning("Error duplicate key " + ri.Name);
				}
			}
		}
	}
}
