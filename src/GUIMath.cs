// GUIMath: converts an atlas pixel rect to texture coordinates (missing project type).
using UnityEngine;

public static class GUIMath
{
    /// <summary>
    /// Pixel rects count y down from the texture's top, UVs count up from its bottom, so y is
    /// flipped: (0, 0, 64, 32) on a 256x256 texture gives (0, 0.875, 0.25, 0.125).
    /// </summary>
    public static Rect ConvertToTexCoords(Rect rect, int width, int height)
    {
        if (width == 0 || height == 0)
        {
            return new Rect();
        }
        return new Rect(rect.x / width, 1f - (rect.y + rect.height) / height, rect.width / width, rect.height / height);
    }
}
