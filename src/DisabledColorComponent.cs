/*
 * Tints the sibling Graphic with a serialized disabled color when Disable(true) is called, and
 * restores the color captured in Awake when Disable(false) is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisabledColorComponent : MonoBehaviour
{
    private Graphic graphics;

    [SerializeField]
    private Color disableColor = Color.white;

    private Color normalColor = Color.white;

    private void Awake()
    {
        graphics = this.GetComponent<Graphic>();
        // Without a Graphic the component does nothing, and later Disable calls are skipped.
        if (graphics)
            normalColor = graphics.color;
    }

    public void Disable(bool dis)
    {
        if (graphics)
            graphics.color = dis ? disableColor : normalColor;
    }
}
