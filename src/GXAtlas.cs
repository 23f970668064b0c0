// GXAtlas: atlas component holding the sprite material and the sprite rects (missing project type).
using System.Collections.Generic;
using UnityEngine;

public class GXAtlas : MonoBehaviour, IGXAtlas
{
    [SerializeField]
    private Material _spriteMaterial;
    [SerializeField]
    private List<GXSprite> _sprites = new List<GXSprite>();

    public Material spriteMaterial
    {
        get { return _spriteMaterial; }
    }

    /// <summary>
    /// The first sprite with this name, or null.
    /// </summary>
    public GXSprite GetSprite(string name)
    {
        for (int i = 0; i < _sprites.Count; i++)
        {
            if (_sprites[i] != null && _sprites[i].name == name)
            {
                return _sprites[i];
            }
        }
        return null;
    }
}
