/*
 * Shows five lifetime statistics as text, each read once from an IStatisticsManager by its
 * TypeOfEvent key when Init runs. The labels keep those values until Init is called again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin {
    public class ProfileStatistics : MonoBehaviour {

        [SerializeField]
        Text lifetime_earning;

        [SerializeField]
        Text total_taps;

        [SerializeField]
        Text total_restarts;

        [SerializeField]
        Text bosses_beaten;

        [SerializeField]
        Text planets_visited;

        public void Init(IStatisticsManager manager) {
            lifetime_earning.text = manager.GetValue(TypeOfEvent.lifetime_earning).ToString();
            total_taps.text = manager.GetValue(TypeOfEvent.total_taps).ToString();
            total_restarts.text = manager.GetValue(TypeOfEvent.total_restarts).ToString();
            bosses_beaten.text = manager.GetValue(TypeOfEvent.bosses_beaten).ToString();
            planets_visited.text = manager.GetValue(TypeOfEvent.planets_visited).ToString();
        }
    }
}
