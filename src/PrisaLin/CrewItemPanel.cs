namespace PrisaLin
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Card for one crew member: hire from data, then improve or skip cooldown once owned; every
    /// purchase is logged through BuyItem.
    /// </summary>
    public class CrewItemPanel : ItemPanel
    {
        [SerializeField]
        private List<IconAndTextComponent> skills = new List<IconAndTextComponent>();
        public List<IconAndTextComponent> iconIndText;
        [SerializeField]
        private IconAndTextComponent currLevel, nextLevel;
        [SerializeField]
        private Button skipCooldownBtn;
        [SerializeField]
        private CurrencyPanel skipPrice;
        [SerializeField]
        private TimeComponent timeCircle;
        [SerializeField]
        private Transform cooldownGroup;
        [SerializeField]
        private Transform memberGroup;

        public Text revenuText;
        [SerializeField]
        private CurrencyPanel currencyPanelGreen;
        [SerializeField]
        private TextExt descText;
        [SerializeField]
        private Button button;
        [SerializeField]
        private Text buttonText;
        public Image category;
        [SerializeField]
        private Text text;
        [SerializeField]
        private CurrencyPanel currencyPanel;
        [SerializeField]
        private Image icon;

        private CrewMember _crewMember;

        private RegularMemberData _crewMemberData;

        private MissionData _missionData;

        private IPlayerEventsListener _playerEventsListener;

        private IPlayerData _playerData;

        private ITutorial _tutorial;

        private IPlayerWallet _playerWallet;

        private ICrewMembersOwner _crewOwner;

        /// <summary>
        /// Must be called before SetCrewMemberData or SetCrewMember, which use the wallet and owner
        /// straight away.
        /// </summary>
        public void SetDependencies(IPlayerData playerData, ITutorial tutorial, IPlayerEventsListener playerEventsListener,
            IPlayerWallet playerWallet, ICrewMembersOwner crewOwner)
        {
            this._playerData = playerData;
            this._tutorial = tutorial;
            this._playerEventsListener = playerEventsListener;
            this._playerWallet = playerWallet;
            this._crewOwner = crewOwner;
        }

        /// <summary>
        /// Removes all earlier listeners first, so calling again swaps the action instead of
        /// stacking clicks. A null money leaves the price label unchanged.
        /// </summary>
        protected void TuneButton(Action onClick, bool enable, string text, MoneyData money, Button btn = null)
        {
            var button = this.button;
            if (btn != null)
            {
                button = btn;
            }
            button.onClick.RemoveAllListeners();
            if (onClick != null)
            {
                button.onClick.AddListener(() => { onClick(); });
            }
            if (this.buttonText)
            {
                // Label always goes to this.buttonText, even when another button is passed in.
                this.buttonText.text = Localization.GetString(text);
            }

            if (money != null)
            {
                this.currencyPanel.SetMoney(money);
            }
        }

        public void ShowElements(bool show)
        {
            this.text.gameObject.SetActive(show);
            this.buttonText.gameObject.SetActive(show);
            for (var i = 0; i < this.iconIndText.Count; i++)
            {
                this.iconIndText[i].gameObject.SetActive(show);
            }
        }

        public void SetButtonName(string name)
        {
            this.button.gameObject.name = name;
        }

        public void SetCrewMemberData(RegularMemberData crewMemberData, Action reload)
        {
            this._crewMemberData = crewMemberData;
            this.text.text = this._crewMemberData.name;
            // Subscribes with no matching unsubscribe in this class, so each call adds another
            // handler.
            this._playerWallet.MoneyChanged += this.OnPlayerMoneyChanged;

            this.ShowCooldown(false);
            this.CheckEnableUpButton();
            this.TuneButton(() => {
                // Price is read before AddMember, so the charge uses the data price at the moment
                // of the click.
                var price = this._crewMemberData.price;
                this._crewOwner.AddMember(this._crewMemberData);
                string modifierType = string.Empty;
                Dictionary<string, object> buyItemData = new Dictionary<string, object>()
                {
                    { "location", "crew" },
                    { "name", this._crewMemberData.name },
                    { "modifier_type", modifierType },
                    { "type", "crew-buy" }
                };
                this._playerWallet.BuyItem(price, buyItemData);
                reload?.Invoke();
            }, true, "Buy", this._crewMemberData.price);

            List<ModifierData> skills = this._crewMemberData.bonuses;
            // Bounded by both lists; bonuses beyond the available slots are not shown.
            for (int i = 0; i < skills.Count && i < this.skills.Count; i++)
            {
                ModifierData s = skills[i];
                this.skills[i].gameObject.SetActive(true);
                string value = Localization.GetString("crew_modifier_" + s.type).Replace("&value", s.coef.ToString());
                this.skills[i].Init(value);
            }

            for (int i = 0; i < this.iconIndText.Count; i++)
            {
                this.iconIndText[i].gameObject.SetActive(false);
            }

            this.icon.sprite = SpritesCache.Find(this._crewMemberData.sprite.name);
        }

        /// <summary>
        /// Button states: in cooldown the skip button is checked against hard currency, otherwise
        /// improve against prestige currency; an unhired member is checked against its hire price.
        /// </summary>
        public void CheckEnableUpButton()
        {
            if (this._crewMember != null)
            {
                double price = this._crewMember.GetImprovePrice();
                bool cooldown = this._crewMember.Cooldown > 0;
                if (cooldown)
                {
                    price = this._crewMember.SkipPrice.hardCurrency;
                    if (this.skipCooldownBtn)
                    {
                        this.skipCooldownBtn.interactable = price <= this._playerWallet.MoneyData.hardCurrency;
                    }
                    if (this.currencyPanel)
                    {
                        this.currencyPanel.SetMoney(this._crewMember.SkipPrice);
                    }
                }
                else
                {
                    if (this.button)
                    {
                        this.button.interactable = price <= this._playerWallet.MoneyData.prestigeCurrency && this._crewMember.CanImprove();
                    }
                }
            }
            else if (this._crewMemberData != null)
            {
                MoneyData price = this._crewMemberData.price;
                if (this.button)
                {
                    this.button.interactable = price.prestigeCurrency <= this._playerWallet.MoneyData.prestigeCurrency;
                }
            }
        }

        /// <summary>
        /// Skip price is refreshed every frame during cooldown, since it can change while the timer
        /// runs; CurrencyPanel rewrites the text only when the value changes.
        /// </summary>
        private void Update()
        {
            if (this._crewMember != null)
            {
                if (this._crewMember.Cooldown > 0)
                {
                    this.skipPrice.SetMoney(this._crewMember.SkipPrice);
                }
            }
        }

        private void OnCrewFree(CrewMember crew)
        {
            this.SetCrewMember(crew, this._missionData);
        }

        private void OnCooldownFinished()
        {
            this.SetCrewMember(this._crewMember, this._missionData);
        }

        /// <summary>
        /// Unsubscribes from the crew member events so the destroyed panel is not called again.
        /// </summary>
        private void OnDestroy()
        {
            if (this._crewMember != null)
            {
                this._crewMember.OnCrewFree -= this.OnCrewFree;
                this._crewMember.OnCoolDownChanged -= this.OnCooldownChanged;
                this._crewMember.OnImpruvementChanged -= this.OnImpruvementChanged;
            }
        }

        public void SetCrewMember(CrewMember crewMember, MissionData missionData)
        {
            this._crewMember = crewMember;
            this._missionData = missionData;
            // Removing before adding keeps one subscription per handler even when the same member
            // is set again.
            this._crewMember.OnCrewFree -= this.OnCrewFree;
            this._crewMember.OnCrewFree += this.OnCrewFree;
            this._crewMember.OnCoolDownChanged -= this.OnCooldownChanged;
            this._crewMember.OnCoolDownChanged += this.OnCooldownChanged;
            this._crewMember.OnImpruvementChanged -= this.OnImpruvementChanged;
            this._crewMember.OnImpruvementChanged += this.OnImpruvementChanged;
            // Unlike the crew events, the money handler is added without a remove first, so it can
            // pile up over repeated calls.
            this._playerWallet.MoneyChanged += this.OnPlayerMoneyChanged;
            this.UpdateCrewMember();
        }

        private void UpdateCrewMember()
        {
            this.text.text = this._crewMember.data.name;

            this.CheckEnableUpButton();
            if (this._crewMember.Cooldown > 0)
            {
                // Appends a suffix on each call made during cooldown, so the name keeps growing.
                this.button.name = this.button.name + "_cooldown";
                this.timeCircle.Init((int)this._crewMember.CooldownStart, (int)this._crewMember.Cooldown, this.OnCooldownFinished);
                this.ShowCooldown(true);

                this.TuneButton(() => {
                    // Balance is checked again on click, since it may have changed after the
                    // button state was set.
                    if (this._playerWallet.MoneyData.hardCurrency >= this._crewMember.SkipPrice.hardCurrency)
                    {
                        this.timeCircle.gameObject.SetActive(false);
                        this.ShowCooldown(false);

                        var price5 = this._crewMember.SkipPrice;
                        Dictionary<string, object> buyItemData = new Dictionary<string, object>()
                        {
                            { "location", "crew" },
                            { "name", "skip" },
                            { "type", "skip" }
                        };
                        this._playerWallet.BuyItem(price5, buyItemData);

                        this._crewMember.SkipCooldown();
                    }
                }, true, Localization.GetString("Skip cooldown"), this._crewMember.SkipPrice, this.skipCooldownBtn);
            }
            else if (this._crewMember.CanImprove())
            {
                this.ShowCooldown(false);
                // Price is taken when the button is set up; UpdateCrewMember runs again after each
                // improvement to refresh it.
                MoneyData price = new MoneyData
                {
                    prestigeCurrency = this._crewMember.GetImprovePrice(),
                };
                this.TuneButton(() => {
                    this._crewMember.Improve();

                    ReadOnlyCollection<ModifierData> bonuses = this._crewMember.GetBonusses();
                    string modifierType = string.Empty;
                    for (int i = 0; i < bonuses.Count; i++)
                    {
                        modifierType += bonuses[i].typeBonus + ",";
                    }

                    bool isTutor = this._tutorial.IsCurrentStep("waitMemberUpgrade9");
                    Dictionary<string, object> buyItemData = new Dictionary<string, object>()
                    {
                        { "location", "crew" },
                        { "name", this._crewMember.data.name },
                        { "modifier_type", modifierType },
                        { "type", isTutor ? "tutorial" : "crew-improve" }
                    };

                    this._playerWallet.BuyItem(price, buyItemData);
                    this.UpdateCrewMember();
                    this._playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.upgrade_crew_member);
                }, true, "Improve", price);
            }
            else
            {
                this.ShowCooldown(false);
                this.TuneButton(null, false, string.Empty, null);
            }
            // Index 1 is the busy status slot; iconIndText needs at least two entries.
            this.iconIndText[1].Init(this._crewMember.GetBusyString(), SpritesCache.Find(this._crewMember.GetBusyState().ToString()));
            this.iconIndText[1].gameObject.SetActive(true);

            // Preview of the next level's coefficients joined with "/", e.g. 1.2/3 for two
            // modifiers.
            ReadOnlyCollection<ModifierData> mods = this._crewMember.GetBonusses(this._crewMember.Improvement + 1);
            string temp = string.Empty;
            for (int i = 0; i < mods.Count; i++)
            {
                temp += mods[i].coef.ToString();
                if (i < mods.Count - 1)
                {
                    temp += "/";
                }
            }

            this.currLevel.Init(this._crewMember.Improvement.ToString());
            this.nextLevel.Init((this._crewMember.Improvement + 1) + "(" + temp + ")");

            //Текущий уровень
            mods = this._crewMember.GetBonusses();
            temp = string.Empty;
            for (int i = 0; i < mods.Count && i < this.skills.Count; i++)
            {
                ModifierData s = mods[i];
                this.skills[i].gameObject.SetActive(true);
                string value = Localization.GetString("crew_modifier_" + s.type).Replace("&value", s.coef.ToString());
                this.skills[i].Init(value);
            }

            this.icon.sprite = SpritesCache.Find(this._crewMember.GetIcon());
        }

        private void OnCooldownChanged(float val)
        {
            // Exact zero means the cooldown is over; the skip controls are hidden.
            if (val == 0)
            {
                this.ShowCooldown(false);
                this.timeCircle.gameObject.SetActive(false);
            }
            this.CheckEnableUpButton();
        }

        private void OnImpruvementChanged(int val)
        {
            this.CheckEnableUpButton();
        }

        private void OnPlayerMoneyChanged(object sender, EventArgsGeneric<MoneyData> e)
        {
            this.CheckEnableUpButton();
        }

        private void ShowCooldown(bool isShow)
        {
            this.button.gameObject.SetActive(!isShow);
            this.skipCooldownBtn.gameObject.SetActive(isShow);
            this.cooldownGroup.gameObject.SetActive(isShow);
            this.memberGroup.gameObject.SetActive(!isShow);
        }
    }
}
