/*
 * Name-to-sprite lookup shared through a lazily loaded singleton asset. On first access, Instance
 * loads the asset from Resources and runs Load, which adds the sprites from each listed Resources
 * path to the serialized list and indexes them all by name. Find is the static entry point used
 * across the UI.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
    public class SpritesCache : ScriptableObject
    {
        private static SpritesCache _instance = null;
        /// <summary>
        /// The first access loads the asset named "SpritesCache" and builds its index; later
        /// accesses return the same object.
        /// </summary>
        public static SpritesCache Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Resources.Load<SpritesCache>("SpritesCache");
                    _instance.Load();
                }
                return _instance;
            }
        }

        [SerializeField]
        public GXAtlas roomsAtlasForTest;
        [SerializeField]
        List<string> atlasses = new List<string>();
        [SerializeField]
        public List<Sprite> _sprites = new List<Sprite>();
        Dictionary<string, Sprite> _dicSprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// Appends to _sprites instead of replacing it, so sprites assigned in the asset are
        /// indexed together with the loaded ones.
        /// </summary>
        public void Load()
        {
            for (int i = 0; i < atlasses.Count; ++i)
            {
                var sprites = Resources.LoadAll<Sprite>(atlasses[i]);
                if (sprites != null)
                {
                    _sprites.AddRange(sprites);
                }
                else
                {
                    Debug.LogWarning("Cannot load atlass with name " + atlasses[i]);
                }
            }
            foreach (var item in _sprites)
            {
                // When two sprites share a name, the first one added wins and each later one is
                // logged as an error.
                if (!_dicSprites.ContainsKey(item.name))
                {
                    _dicSprites.Add(item.name, item);
                }
                else
                {
                    Debug.LogError("DUPLICATE : " + item.name);
                }
            }
        }

        /// <summary>
        /// Returns null for a null or empty name and for a name not in the index, so callers get no
        /// sprite rather than an exception.
        /// </summary>
        public static Sprite Find(string spriteName)
        {
            if (string.IsNullOrEmpty(spriteName))
                return null;
            if (Instance._dicSprites.ContainsKey(spriteName))
            {
                return Instance._dicSprites[spriteName];
            }
            return null;
        }
    }
}
