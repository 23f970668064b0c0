/*
 * Holds a localized text and an icon image, both set from the editor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class CrewBonusComponent : MonoBehaviour
    {
        public LocalizedText text;
        public Image ico;
    }
}
