/*
 * Shows the effect image only while the slider is strictly between 0.01 and 0.98, so 0.5 shows it
 * and 0.99 hides it. Awake also applies the slider's starting value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressEffect : MonoBehaviour
{
    private Image imageEffect;

    private float MIN_VALUE = 0.01f;
    private float MAX_VALUE = 0.98f;
    
    [SerializeField]
    private Slider slider;

    private void Awake()
    {
        imageEffect = GetComponent<Image>();
        slider.onValueChanged.AddListener(OnValueChanged);
        OnValueChanged(slider.value);
    }

    private void OnValueChanged(float val)
    {
        imageEffect.gameObject.SetActive(val > MIN_VALUE && val < MAX_VALUE);
    }
}
