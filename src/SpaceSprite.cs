/*
 * Resolves a back and a front sprite by name in an atlas into texture-coordinate rectangles. The
 * pixel rects are divided by the atlas texture size, and a sprite that isn't found leaves its Rect
 * empty.
 */
using UnityEngine;

public class SpaceSprite
{
    public Rect rectFon = new Rect();
    public string nameFon = string.Empty;
    public Rect rectLight = new Rect();
    public string nameLight = string.Empty;
    public float Length = 1;

    public SpaceSprite(string nameBack, string nameForw, IGXAtlas atlas)
    {
        if (atlas == null)
        {
            // Throws before any field is assigned.
            throw new UnityException(" GXAtlas atlas == null ");
        }

        nameFon = nameBack;
        nameLight = nameForw;
        var sprite = atlas.GetSprite(nameFon);
        if (sprite != null)
        {
            var localRect    = new Rect(sprite.x, sprite.y, sprite.width, sprite.height);
            rectFon  = GUIMath.ConvertToTexCoords(localRect, atlas.spriteMaterial.mainTexture.width, atlas.spriteMaterial.mainTexture.height);
        }

        sprite = atlas.GetSprite(nameLight);
        if (sprite != null)
        {
            var localRect        = new Rect(sprite.x, sprite.y, sprite.width, sprite.height);
            rectLight   = GUIMath.ConvertToTexCoords(localRect, atlas.spriteMaterial.mainTexture.width, atlas.spriteMaterial.mainTexture.height);
        }

        // Twice the diagonal of the back rect in UV units: 0.1 by 0.1 gives about 0.283. A missing
        // back sprite gives 0.
        Length = Mathf.Sqrt(rectFon.width * rectFon.width + rectFon.height * rectFon.height) * 2;
    }
}
