// GXSprite: one named sprite rect in a GXAtlas, in pixels of the atlas texture (the real name is unknown).
using System;

[Serializable]
public class GXSprite
{
    public string name = string.Empty;
    public int x;
    public int y;
    public int width;
    public int height;
}
