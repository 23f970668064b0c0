/*
 * Displays one currency amount with a tinted Text and an optional icon, and plays a
 * flying-currency animation toward the panel. SetMoney hides the GameObject for null money and
 * otherwise refreshes the text, color and sprite through UpdateContent. ShowFlying passes the
 * currency color and amount to the TrajectoryFly. When the flight finishes, it fires the animator
 * trigger and then the caller's callback.
 */
namespace PrisaLin
{
    using System;
    using UnityEngine;        
    using UnityEngine.UI;    

    public class CurrencyPanelEx : MonoBehaviour
    {
        [SerializeField]
        private Transform template, target;

        [SerializeField]
        private TrajectoryFly trajectory;

        /// <summary>
        /// Взято из _currencySprites
        /// </summary>
        [SerializeField]
        private TypeCurrency typeCurrency;
        /// <summary>
        /// Static, so one sprite set from SetSprites serves every panel. UpdateContent indexes this
        /// array and _currencyColors by the numeric value of typeCurrency.
        /// </summary>
        protected static Sprite[] _currencySprites = new Sprite[4];
        protected static Color[] _currencyColors = new Color[] { 
            UnityUtils.HexToColor("FFFF01"),
            Color.white, 
            UnityUtils.HexToColor("43FF00"), 
            UnityUtils.HexToColor("73FBEC") 
        };

        [SerializeField]
        private Animator animation_controller;

        [SerializeField]
        private Text text;

        [SerializeField]
        private Image icon;

        public float flySpeed = 100f;

        [SerializeField]
        public bool shortText = true;

        public static void SetSprites(Sprite[] sprites)
        {
            // Stores the caller's array itself, which must hold an entry for each typeCurrency
            // value in use.
            _currencySprites = sprites;
        }

        private void UpdateContent(MoneyData money)
        {
            double currencyValue = 0;
            switch (typeCurrency)
            {
                case TypeCurrency.CurrencyHard:
                    currencyValue = money.hardCurrency;
                    break;
                case TypeCurrency.CurrencySoft:
                    currencyValue = money.softCurrency;
                    break;
                case TypeCurrency.CurrencyPrestige:
                    currencyValue = money.prestigeCurrency;
                    break;
                case TypeCurrency.CurrencyIntel:
                    currencyValue = money.intelCurrency;
                    break;
                // An unmatched type leaves the value at 0.
                default:
                    break;
            }

            text.color = _currencyColors[(int)typeCurrency];
            text.text = shortText ? UnityUtils.GetText(currencyValue) : currencyValue.ToString();
            if (icon != null)
            {
                icon.gameObject.SetActive(true);
                icon.sprite = _currencySprites[(int)typeCurrency];
            }
        }

        public void SetMoney(MoneyData money)
        {
            // Activation follows the null check, so a null MoneyData hides the panel instead of
            // leaving old values on screen.
            this.gameObject.SetActive(money != null);
            if (money == null)
            {
                return;
            }
            this.UpdateContent(money);
        }

        /// <summary>
        /// Анимация полета денег/кольца/энергии
        /// </summary>
        public void ShowFlying(double amount, Vector3 fromPosition, Action onFinishAction)
        {
            this.trajectory.Create(_currencyColors[(int)this.typeCurrency], amount, fromPosition, () => {
                if (this.animation_controller)
                {
                    this.animation_controller.SetTrigger("Get_Coin_trigger");
                }
                // Runs after the trigger, so onFinishAction must not be null.
                onFinishAction();
            });
        }
    }
}
