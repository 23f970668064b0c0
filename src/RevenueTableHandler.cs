/*
 * Shows revenue text by copying the string UpdateText receives into a single label.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevenueTableHandler : MonoBehaviour {
    [SerializeField]
    Text revenue;

    public void UpdateText(string text) {
        revenue.text = text;
    }
}
