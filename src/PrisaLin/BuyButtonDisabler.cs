/*
 * Keeps a button and its DisabledColorComponent children in step. Awake caches the children,
 * including inactive ones, and UpdateState sets the button's interactable state and passes the
 * opposite flag to each cached component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    [DisallowMultipleComponent]
    public class BuyButtonDisabler : MonoBehaviour
    {
        
        [SerializeField]
        private Button button;

        private DisabledColorComponent[] components;

        void Awake()
        {
            components = gameObject.GetComponentsInChildren<DisabledColorComponent>(true);
        }

        public void UpdateState(bool interactable)
        {
            button.interactable = interactable;

            // Before Awake has run, components is null and only the button is updated.
            if (components != null && components.Length > 0)
            {
                for (int i = 0; i < components.Length; i++)
                {
                    components[i].Disable(!interactable);
                }
            }
        }
    }
}
