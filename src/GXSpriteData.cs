/*
 * Holds a sprite's name and its rectangle, both empty by default.
 */
using UnityEngine;

public class GXSpriteData
{
    public string name = string.Empty;
	public Rect rect = new Rect();
}
