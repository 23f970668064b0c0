/*
 * A single progress cell; SetActive shows its foreground image, and nothing here hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class CeilProgressItem : MonoBehaviour
    {
        [SerializeField] private Image foreground;

        public void SetActive()
        {
            foreground.gameObject.SetActive(true);
        }
    }
}
