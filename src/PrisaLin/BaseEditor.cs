/*
 * Base MonoBehaviour for editor components. It holds a menu button, close and GUI callbacks,
 * button text, an injected windows manager and a UI element transform passed in by callers.
 * ShipEditor and SwapRoomsEditor derive from it, and SwapRoomsEditor overrides OnDisable and then
 * calls this base version.
 */
using UnityEngine;


using System;
using PrisaLin;
using UnityEngine.UI;


namespace PrisaLin
{
    public class BaseEditor : MonoBehaviour
    {
        public MenuButtons button;
        public Action onCloseAction;
        public Action onGUIAction;
        public string buttonText;

        Transform element;
        IWindowsManager _windowsManager;

        public void SetDependencies(IWindowsManager windowsManager)
        {
            _windowsManager = windowsManager;
        }

        /// <summary>
        /// Stores the transform whose ToggleSound component OnDisable would switch off; it may stay
        /// unset, which the truth test in OnDisable tolerates.
        /// </summary>
        public void SetElement(Transform elt)
        {
            element = elt;
        }

        protected virtual void OnDisable()
        {
            BaseView view = null;
            if (view != null)
            {
                view.CloseView();
                if (element)
                {
                    var toggleSound = element.GetComponent<ToggleSound>();
                    if (toggleSound)
                    {
                        toggleSound.isOn = false;
                    }
                }
            }
        }
    }
}
