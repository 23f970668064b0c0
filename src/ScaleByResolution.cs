/*
 * Applies a uniform local scale of the public factor at Start and reports it through GetScale,
 * which returns Vector3.one before Start.
 */
using UnityEngine;

public class ScaleByResolution : MonoBehaviour
{
    private Vector3 defaultScale = Vector3.one;

    public float scale = 0.5f;

    public Vector3 GetScale()
    {
        return defaultScale;
    }

    void Start ()
    {
        Vector3 newScale = Vector3.one * scale;
        transform.localScale = newScale;

        defaultScale = newScale;
    }
}
