/*
 * Drives a ship speed gauge from engine events. A speed change sets an image's fill, and an
 * interval change swaps which speed-line marker is active and labels it with the first modifier's
 * coefficient. SetDependencies subscribes to both events and resets the fill to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
	public class SpeedBar : MonoBehaviour
	{
        [SerializeField]
        private float visualCorrectValue = 0.31f;
        private IShipEngine _shipEngine;

        [SerializeField]
        private Image filled;
        [SerializeField]
        private List<IntervalVisual> _speedLines = new List<IntervalVisual>();

        /// <summary>
        /// Starts at 0, so the first interval change hides the marker at position 0.
        /// </summary>
        private int _currentIndexInterval;
        
        public Func<float> getAmount = () => 0f;
        public Func<float> getColorHue = () => 0f;
        public Func<Color> getColor;

        public void SetDependencies(IShipEngine shipEngine)
        {
            _shipEngine = shipEngine;
            _shipEngine.SpeedChanged += OnShipSpeedChanged;
            _shipEngine.IntervalChanged += OnSpeedIntervalChanged;
            filled.fillAmount = 0;
        }

        private void OnShipSpeedChanged(object sender, EventArgsGeneric<float, ShipSpeedIntervalData> e)
        {
            filled.fillAmount = Mathf.Clamp01(e.SomeFirstObject + visualCorrectValue);
        }

        private void OnSpeedIntervalChanged(object sender, EventArgsGeneric<ShipSpeedIntervalData> e)
        {
            _speedLines[_currentIndexInterval].gameObject.SetActive(false);
            // Interval index 0 leaves every marker hidden; index n shows the marker at position
            // n-1, e.g. index 3 shows position 2.
            if (e.SomeObject.index > 0)
            {
                _currentIndexInterval = e.SomeObject.index - 1;
                _speedLines[_currentIndexInterval].gameObject.SetActive(true);
                // Only the first modifier's coefficient is shown, as text.
                _speedLines[_currentIndexInterval].Initialize(e.SomeObject.modifiers[0].coef.ToString());
            }
        }
    }
}
