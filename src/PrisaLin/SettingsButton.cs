/*
 * Subclasses Unity's Button with no added members, so it behaves exactly like Button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin

{
    public class SettingsButton : Button
    {
    }
}
