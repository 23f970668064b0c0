/*
 * Shows player and boss progress on two sliders. UpdateProgress writes both values directly, so
 * each slider clamps them to its own range.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin {
    public class ShipAndBossTraveling : MonoBehaviour {
        [SerializeField]
        private Slider sliderPlayer;
        [SerializeField]
        private Slider sliderBoss;

        public void UpdateProgress(float valPlayer, float valueBoss) {
            sliderPlayer.value = valPlayer;
            sliderBoss.value = valueBoss;
        }
    }
}
