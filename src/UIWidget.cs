/*
 * Exposes the RectTransform sizeDelta as width and height and activeSelf as isVisible, so the
 * transform must be a RectTransform.
 */
using UnityEngine;

public class UIWidget : MonoBehaviour {
    public float height
    {
        get
        {
            return ((RectTransform)this.transform).sizeDelta.y;
        }
    }

    public float width
    {
        get
        {
            return ((RectTransform)this.transform).sizeDelta.x;
        }
    }

    public bool isVisible {
        get {
            return this.gameObject.activeSelf;
        }
    }
}
