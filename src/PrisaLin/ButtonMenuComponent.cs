/*
 * A subclass of Unity's Button with no added behaviour, listed in the Add Component menu under UI.
 */
using UnityEngine;
using UnityEngine.UI;

using Common;

namespace PrisaLin
{
    [UnityEngine.AddComponentMenu("UI/ButtonMenuComponent", 30)]
    public class ButtonMenuComponent : Button
    {

    }
}
