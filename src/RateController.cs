/*
 * Shows a rating as stars from an editor-assigned list; Reset hides them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class RateController : MonoBehaviour
{
    [SerializeField]
    private List<Transform> stars = new List<Transform>();

    public void Reset()
    {
        for (var i = 0; i < stars.Count; i++) {
            stars[i].gameObject.SetActive(false);
        }
    }

    public void Set(int rate, int levelimprov)
    {
        // Rate 3 shows stars 0 to 2; a rate above the star count leaves every star unchanged.
        for (var i = 0; i < stars.Count && (rate - 1) < stars.Count; i++) {
            stars[i].gameObject.SetActive(i <= rate - 1);
        }
    }
}
