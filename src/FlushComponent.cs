/*
 * Makes a UI Image blink while it is switched on, fading its alpha to zero and back over one
 * second each, and hides it when switched off. Awake must run before Show, because it fetches the
 * Image and starts it hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FlushComponent : MonoBehaviour
{
    private const float DURATION = 1f;
    private Image image;
    private Coroutine coroutine;

    private void Awake()
    {
        image = GetComponent<Image>();
        image.enabled = false;
    }

    public void Show(bool isOn)
    {
        if (isOn)
        {
            image.enabled = true;
            // The stored handle keeps repeated Show(true) calls from starting a second fade loop.
            if (coroutine == null)
                coroutine = StartCoroutine(FlushCoroutine());
        }
        else
        {
            if (coroutine != null)
            {
                // The handle is cleared after stopping so that a later Show(true) starts a fresh
                // loop.
                StopCoroutine(coroutine);
                coroutine = null;
            }
            image.enabled = false;
        }
    }

    private IEnumerator FlushCoroutine()
    {
        while (true)
        {
            image.CrossFadeAlpha(0, DURATION, false);
            yield return new WaitForSeconds(DURATION);
            image.CrossFadeAlpha(1, DURATION, false);
            yield return new WaitForSeconds(DURATION);
            yield return null;
        }
    }
}
