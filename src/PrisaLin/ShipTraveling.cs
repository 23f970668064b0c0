/*
 * Shows travel progress by writing the value directly into a serialized UI slider, which clamps it
 * to its own min–max range.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class ShipTraveling : MonoBehaviour
    {
        [SerializeField]
        private Slider slider;

        public void UpdateProgress(float val)
        {
            this.slider.value = val;
        }
    }
}
