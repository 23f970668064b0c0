/*
 * Shows one currency amount from a MoneyData in a UI Text. Start colors the text by the selected
 * currency unless isOverrideColor is set. SetMoney copies the whole MoneyData, picks the field
 * that matches _typeCurrency, and rewrites the text only when that value changes, optionally
 * adding a short currency code.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin {
    public class CurrencyPanel : MonoBehaviour {
        /// <summary>
        /// Shared by every panel and indexed by InitTextColorByCurrency in the order soft, hard,
        /// intel, prestige.
        /// </summary>
        protected static Color[] _currencyColors = new Color[] { 
            UnityUtils.HexToColor("FFFF01"),
            Color.white,
            UnityUtils.HexToColor("73FBEC"), 
            UnityUtils.HexToColor("D3953ABB")
        };

        [SerializeField]
        private bool isOverrideColor;

        [SerializeField]
        public bool _currencyWithName;

        [SerializeField]
        private Text _text;

        [SerializeField]
        private Image icon;
        private MoneyData _money = new MoneyData();

        [SerializeField]
        private TypeOfCurrency _typeCurrency = TypeOfCurrency.SoftCurrency;
        /// <summary>
        /// Setting this after Start does not recolor the text, because the color is chosen only in
        /// InitTextColorByCurrency.
        /// </summary>
        public TypeOfCurrency TypeCurrency { get => _typeCurrency; set => _typeCurrency = value; }

        [SerializeField]
        public bool _isShortText = true;
        /// <summary>
        /// Starts at -1, so the first SetMoney with any other value draws the text. It is not reset
        /// when TypeCurrency changes.
        /// </summary>
        private double lastValue = -1;

        void Start()
        {
            this.InitTextColorByCurrency();
        }

        private void InitTextColorByCurrency()
        {
            // Stays 0, the soft-currency color, if the type matches none of the cases.
            int colorIndex = 0;
            switch (this._typeCurrency)
            {
                case TypeOfCurrency.SoftCurrency:
                    colorIndex = 0;
                    break;
                case TypeOfCurrency.HardCurrency:
                    colorIndex = 1;
                    break;
                case TypeOfCurrency.IntelCurrency:
                    colorIndex = 2;
                    break;
                case TypeOfCurrency.PrestigeCurrency:
                    colorIndex = 3;
                    break;
            }

            if (!this.isOverrideColor)
            {
                this._text.color = _currencyColors[colorIndex];
            }
        }

        public void SetMoney(MoneyData money)
        {
            _money.softCurrency = money.softCurrency;
            _money.hardCurrency = money.hardCurrency;
            _money.prestigeCurrency = money.prestigeCurrency;
            _money.intelCurrency = money.intelCurrency;
            double val = 0;
            string currencyName = string.Empty;
            switch (this._typeCurrency)
            {
                case TypeOfCurrency.SoftCurrency:
                    val = money.softCurrency;
                    currencyName = "SC";
                    break;
                case TypeOfCurrency.HardCurrency:
                    val = money.hardCurrency;
                    currencyName = "HC";
                    break;
                case TypeOfCurrency.PrestigeCurrency:
                    val = money.prestigeCurrency;
                    currencyName = "PP";
                    break;
                case TypeOfCurrency.IntelCurrency:
                    val = money.intelCurrency;
                    currencyName = "INT";
                    break;
            }
            // Skips the Text write when the shown value is unchanged. For example, two calls with
            // softCurrency 50 write the text once, and the second call only refreshes _money.
            if (this.lastValue != val)
            {
                this.lastValue = val;
                // With _currencyWithName a space and the code follow, so a hard value of 12 in
                // long form reads "12 HC".
                this.SetText(((this._isShortText) ? UnityUtils.GetText(val) : val.ToString()) + ((this._currencyWithName) ? " " + currencyName : string.Empty));
            }
        }

        public void SetText(string text)
        {
            this._text.text = text;
        }
    }
}
