/*
 * Switches a UI Image between two colors through a static instance set in Awake, so the last
 * awakened component receives every ShowShadow call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShadowComponent : MonoBehaviour
{

    public Color color0 = new Color(0, 0, 0, 0);
    public Color color1 = new Color(0, 0, 0, 0.5f);

    private Image image;

	static ShadowComponent Instance = null;
    void Awake()
	{
		Instance = this;
		image = GetComponent<Image>();
		image.color = color0;
	}

	public static void ShowShadow(bool show)
	{
		Instance.image.color = show ? Instance.color1 : Instance.color0;
	}
}
