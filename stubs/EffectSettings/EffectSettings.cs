// Stand-in for the effects pack's EffectSettings component (headless vendor stand-in; see README):
// the effect plays for LifeTime seconds, then deactivates its GameObject; EffectDeactivated is raised
// whenever the GameObject is deactivated.
using System;
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    // Stand-in-only: seconds the effect plays once enabled; 0 plays until deactivated from outside.
    public float LifeTime = 10f;

    private float _elapsed;

    public event EventHandler EffectDeactivated;

    private void OnEnable()
    {
        _elapsed = 0;
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        if (LifeTime > 0 && _elapsed >= LifeTime)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (EffectDeactivated != null)
        {
            EffectDeactivated(this, EventArgs.Empty);
        }
    }
}
