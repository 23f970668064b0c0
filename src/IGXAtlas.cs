// IGXAtlas: a sprite atlas with one material and named pixel rects (missing project type; implemented by GXAtlas).
using UnityEngine;

public interface IGXAtlas
{
    Material spriteMaterial { get; }

    GXSprite GetSprite(string name);
}
