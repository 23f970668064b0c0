using UnityEngine;
using UnityEngine.UI;

using Common;
using Common.Systems;
using Fabrics;
using Sounds;

namespace PrisaLin
{
    /// <summary>
    /// Adds a menu entry for this component, which otherwise behaves like a plain Button.
    /// </summary>
    [UnityEngine.AddComponentMenu("UI/ButtonMenuComponent", 30)]
    public class ButtonMenuComponent : Button
    {

    }
}
