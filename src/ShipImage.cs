/*
 * Gives the sprite renderer its own HSV shader material on Awake. SetColor sets the hue shift
 * through a property block read back from the renderer, so the block's other values are kept.
 */
using UnityEngine;

public class ShipImage : MonoBehaviour
{
    private const string HUE_SHIFT = "_HueShift";
    private const string HSV_SHADER = "Custom/HSVShader";

    private SpriteRenderer rend;

    private void Awake()
    {
        rend = GetComponent<SpriteRenderer>();
        rend.sharedMaterial = new Material(Shader.Find(HSV_SHADER));
    }

    public void SetColor(float hueColor)
    {
        MaterialPropertyBlock props = new MaterialPropertyBlock();
       
        rend.GetPropertyBlock(props);
        props.SetFloat(HUE_SHIFT, hueColor);
        rend.SetPropertyBlock(props);
    }
}
