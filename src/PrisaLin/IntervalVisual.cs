/*
 * Holds a line image and a label; Initialize writes the given multiplier text into the label with
 * an x prefix.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class IntervalVisual : MonoBehaviour
    {
        [SerializeField] private Image _line;
        [SerializeField] private Text _labelMultiplier;


        public void Initialize(string multiplier)
        {
            _labelMultiplier.text = "x" + multiplier;
        }
    }
}
