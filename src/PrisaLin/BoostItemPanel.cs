/*
 * Shop list entry view for a single item, which shows either a boost bought with in-game currency
 * or an in-app purchase. A controller wires its buy buttons through SetDependencies, then fills it
 * with SetBoost or SetIAP and toggles between the two buttons with ActivateIAPButton. For in-app
 * items, SetIAP shows a loading label that SetIAPPrice later replaces. Progress, button state and
 * visibility are pushed in through the other setters, and the entry never reads any data back.
 */
using System;
using System.Collections.Generic;
using PrisaLin;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class BoostItemPanel : ItemPanel, IBoostItemPanel
    {
        [SerializeField]
        List<IconAndTextComponent> iconAndText;
        [SerializeField]
        CurrencyPanel currencyPanel;
        [SerializeField]
        Text revenuText;
        [SerializeField]
        BuyButtonDisabler btnDisabler;
        [SerializeField]
        Button button;
        [SerializeField]
        Text buttonText;
        [SerializeField]
        Text text;
        [SerializeField]
        Image icon;
        [SerializeField]
        Image filling;
        [SerializeField]
        BuyButtonDisabler _buyButtonDisabler;

        /// <summary>
        /// Green button used for in-app purchases; ActivateIAPButton shows either it or the regular
        /// button, never both.
        /// </summary>
        public UnityEngine.UI.Button button_green;
        public CurrencyPanel currencyPanelGreen;
        public Image frame;
        public TextExt descText;

        /// <summary>
        /// Maps the regular button to BuyBoost and the green button to BuyIAP, so the binder's
        /// owner gets clicks as logic atoms rather than through direct listeners.
        /// </summary>
        public void SetDependencies(Common.IBinder<LogicAtomEnumStoreItem> binder)
        {
            binder.BindSource(LogicAtomEnumStoreItem.BuyBoost, new Common.ButtonEventSource(button));
            binder.BindSource(LogicAtomEnumStoreItem.BuyIAP, new Common.ButtonEventSource(button_green));
        }

        public void SetMoney(MoneyData money)
        {
            currencyPanel.SetMoney(money);
        }

        public void SetButtonText(string text)
        {
            buttonText.text = text;
        }

        /// <summary>
        /// Goes through _buyButtonDisabler, not btnDisabler, to change the buy button's state.
        /// </summary>
        public void DisableButton()
        {
            _buyButtonDisabler.UpdateState(false);
        }

        public void EnableButton()
        {
            _buyButtonDisabler.UpdateState(true);
        }

        public void SetProgress(float progress)
        {
            filling.fillAmount = progress;
        }

        /// <summary>
        /// Hides or shows the title, the button label and every icon-and-text row together; the
        /// icon, currency panel and progress bar are left as they are.
        /// </summary>
        public void ShowElements(bool show)
        {
            text.gameObject.SetActive(show);
            buttonText.gameObject.SetActive(show);
            for (int i = 0; i < iconAndText.Count; i++)
            {
                iconAndText[i].gameObject.SetActive(show);
            }
        }

        public void Destroy()
        {
            UnityUtils.Destroy(gameObject);
        }

        /// <summary>
        /// Uses row 0 for the boost duration with a clock icon and hides row 1.
        /// </summary>
        public void SetBoost(BoostData boost, string revenueText)
        {
            text.text = Localization.GetString(boost.name);
            // Duration is truncated to whole seconds before formatting, so 90.7 becomes a TimeSpan
            // of 90 seconds.
            iconAndText[0].Init(HelpersUtils.FormatTime(new TimeSpan(0, 0, (int)boost.Duration)), SpritesCache.Find(SmallIcons.MissionClock.ToString()));
            iconAndText[1].gameObject.SetActive(false);
            icon.sprite = SpritesCache.Find(boost.sprite.name);
            SetRevenueText(revenueText);            
        }

        public void SetRevenueText(string text)
        {
            this.revenuText.text = text;
        }

        /// <summary>
        /// Hides the regular currency panel and both info rows, and uses the SKU as a localization
        /// key for the revenue line.
        /// </summary>
        public void SetIAP(CurrencyIAPData iapData)
        {
            text.text = iapData.name;
            currencyPanel.gameObject.SetActive(false);
            // Placeholder until SetIAPPrice supplies the store price.
            currencyPanelGreen.SetText(Localization.GetString("loading"));
            icon.sprite = SpritesCache.Find(iapData.sprite.name);
            iconAndText[0].gameObject.SetActive(false);
            iconAndText[1].gameObject.SetActive(false);
            revenuText.text = Localization.GetString(iapData.sku);
        }

        public void ActivateIAPButton(bool isActive)
        {
            button_green.gameObject.SetActive(isActive);
            button.gameObject.SetActive(!isActive);
        }

        public void SetIAPPrice(string price)
        {
            currencyPanelGreen.SetText(price);
        }

        /// <summary>
        /// Resets the fill to zero before changing visibility, so a re-enabled bar starts empty.
        /// </summary>
        public void EnableProgress(bool isEnabled)
        {
            filling.fillAmount = 0;
            filling.gameObject.SetActive(isEnabled);
        }
    }
}
