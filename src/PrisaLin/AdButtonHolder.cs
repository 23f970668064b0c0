/*
 * Exposes the on state of an ad toggle and registers the paired Button with a binder as the source
 * of the AdButton logic atom.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class AdButtonHolder : MonoBehaviour, IAdButtonHolder
    {
        [SerializeField] private ToggleSound adButton;
        [SerializeField] private Button _button;

        public bool IsOn
        {
            get
            {
                return adButton.isOn;
            }

            set
            {
                adButton.isOn = value;
            }
        }

        public void SetDependencies(IBinder<LogicAtomEnumAdButton> binder)
        {
            binder.BindSource(LogicAtomEnumAdButton.AdButton, new ButtonEventSource(_button));
        }

        public void EnableButton()
        {
            // The Button and the toggle always become interactable together, so the two cannot get
            // out of step.
            _button.interactable = adButton.interactable = true;
        }

        public void DisableButton()
        {
            _button.interactable = adButton.interactable = false;
        }
    }
}
