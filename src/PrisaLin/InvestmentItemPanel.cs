/*
 * Drives one investment row: it shows the name, level, revenue and rating, and wires the row's
 * button to buy the investment or improve it by the current multiplier. SetDependencies must run
 * before anything else, because it stores the owners and subscribes to wallet money changes and
 * popup multiplier changes; OnDestroy drops both subscriptions. SetInvestment rebuilds the whole
 * row from the process found for the investment data, calling SetProcess for the buy path and
 * TuneButton for the improve path. UpdateContent reruns on every money or multiplier change to
 * refresh the price, the button's revenue label and its enabled look.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace PrisaLin
{
    public class InvestmentItemPanel : ItemPanel
    {
        private const string SECONDS = "/sec";
        /// <summary>
        /// Number of levels one improve click asks for; it starts at 1 and each MultiplierChanged
        /// event replaces it.
        /// </summary>
        private int _multiplier = 1;
        private IPlayerWallet _playerWallet;
        private IProcessOwner _processOwner;
        private IUpgadesOwner _upgradesOwner;
        private IPlayerEventsListener _playerEventsListener;
        private ITutorial _tutorial;
        private IMultiplierEvent _rootPopup;
        private IConfigs _configs;
        private IUIElementClickHandler _uiClickHandler;

        private InvestmentData _investmentData;
        private IPlayerData _playerData;
        private PayProcessData _processData;

        [SerializeField]
        private Image _border;

        [SerializeField]
        private BuyButtonDisabler disabler;

        [SerializeField]
        private Button button;

        [SerializeField]
        private Text buttonText;

        [SerializeField]
        private Image category;

        [SerializeField]
        private CurrencyPanel _currencyPanel;

        [SerializeField]
        private Text description;

        [SerializeField]
        private Image _icon;

        [SerializeField]
        private Text _nexUpgradeText;

        [SerializeField]
        private RateController _rateController;

        [SerializeField]
        private Text _ratePercent;

        [SerializeField] private Text _nameText;

        [SerializeField] private Button _buttonExpand;

        private Investment _process;
        /// <summary>
        /// Tracks whether the row is open or folded; each click on an expand control flips it.
        /// </summary>
        private IExpandableItem _expandableItem = new ExpandableItem();

        public Transform revenuGroup;
        public Text revenuText;
        public Transform shipGroup;
        public Text shipNextLvl;

        public int Multiplier
        {
            get
            {
                return _multiplier;
            }
            set
            {
                _multiplier = value;
            }
        }

        private void Start()
        {
            // All four expand controls share one handler, so any of them flips the same state.
            _buttonExpand.onClick.AddListener(OnExpandPanel);
            _ButtonFoldoutDown.onClick.AddListener(OnExpandPanel);
            _ButtonFoldoutUp.onClick.AddListener(OnExpandPanel);
            _buttonExpandRegion.onClick.AddListener(OnExpandPanel);
        }

        /// <summary>
        /// Rebinds a button, the row's own unless btn is given, with a single click handler.
        /// Listeners are cleared first so repeated rebuilds never stack handlers; with no action or
        /// with enable false the button ends up with no listener. An accepted click must pass the
        /// click gate by the button's object name, then reports upgrade_investement, a purchase
        /// included. A null money leaves the currency panel as it was.
        /// </summary>
        protected void TuneButton(Action onClick, bool enable, string text, MoneyData money, Button btn = null)
        {
            Button tmp_button = button;
            if (btn != null)
            {
                tmp_button = btn;
            }

            tmp_button.onClick.RemoveAllListeners();
            if (onClick != null && enable)
            {
                tmp_button.onClick.AddListener(() => {
                    if (_uiClickHandler.IsPossibleClickByElement(tmp_button.gameObject.name))
                    {
                        onClick();
                        _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.upgrade_investement);
                    }
                });
            }
            if (buttonText)
            {
                buttonText.text = Localization.GetString(text);
            }
            if(money != null)
            {
                _currencyPanel.SetMoney(money);
            }
        }

        private void OnExpandPanel()
        {
            _expandableItem.ClickByItem();
            if (_expandableItem.IsExpand)
            {
                Expand();
            }
            else
            {
                Contract();
            }
        }

        public void InitItemObject(int idx)
        {
            // The name identifies the button to the click gate: idx 7 gives button_item_007, and
            // PadLeft never truncates, so 1234 gives button_item_1234.
            button.name = "button_item_" + idx.ToString().PadLeft(3, '0');
        }

        private void OnDestroy()
        {
            // Both checks matter because SetDependencies may never have run for this row.
            if (_playerWallet != null)
            {
                _playerWallet.MoneyChanged -= OnPlayerMoneyChanged;
            }
            if(_rootPopup != null)
            {
                _rootPopup.MultiplierChanged -= OnMultiplierChanged;
            }
        }

        /// <summary>
        /// Must be called before SetInvestment or SetProcess, which read the owners stored here.
        /// </summary>
        public void SetDependencies(IMultiplierEvent rootPopup, Action<bool, ItemPanel> expandCallBack, IPlayerData playerData, InvestmentData investmentData,
            IProcessOwner processOwner, IPlayerWallet playerWallet, ICrewMembersOwner crewOwner, IUpgadesOwner upgradesOwner,
            IPlayerEventsListener playerEventsListener, ITutorial tutorial, IConfigs configs, IUIElementClickHandler uiClickHandler)
        {
            _rootPopup = rootPopup;
            _rootPopup.MultiplierChanged += OnMultiplierChanged;
            _playerEventsListener = playerEventsListener;
            _tutorial = tutorial;
            _investmentData = investmentData;
            _playerWallet = playerWallet;
            _processOwner = processOwner;
            _playerData = playerData;
            _upgradesOwner = upgradesOwner;
            _playerWallet.MoneyChanged += OnPlayerMoneyChanged;
            _configs = configs;
            _uiClickHandler = uiClickHandler;
        }

        public void SetInvestment()
        {
            shipGroup.gameObject.SetActive(_investmentData.isShipInvestment);
            if (_investmentData.isShipInvestment)
            {
                // Ship rows get a fixed button name in place of the indexed one.
                button.name = "UpgradeShipButton";
            }
            // A null result means the investment has not been bought yet.
            _process = (Investment)_processOwner.GetProcess(_investmentData);

            string actualRevenueString = string.Empty;
            string nextRevenueString = string.Empty;
            if (_investmentData.isShipInvestment)
            {
                _ratePercent.text = string.Empty;
                category.gameObject.SetActive(false);
                _rateController.gameObject.SetActive(false);
                int nextShipLevel = -1;
                // Takes the first configured ship, in list order, whose level is above the current
                // improvement: at improvement 4 with levels 5 and 10 the next level is 5. Past the
                // last level the max-level text shows.
                for(int i = 0, n = _configs.ShipsInfo.Count; i < n; i++)
                {
                    var shipInfo = _configs.ShipsInfo[i];
                    if(_process.improvement < shipInfo.level)
                    {
                        nextShipLevel = shipInfo.level;
                        break;
                    }
                }
                if(nextShipLevel != -1)
                {
                    shipNextLvl.text = Localization.GetString("investment_ship_next_lvl").Replace("&value", nextShipLevel.ToString());
                }
                else
                {
                    shipNextLvl.text = Localization.GetString("investment_ship_max_lvl");
                }
                _nameText.text = Localization.GetString("investment_ship_lvl").Replace("&value", _process.improvement.ToString());
                // Ship revenue is per tap and rounded up, for the current and the next improvement
                // level.
                actualRevenueString = UnityUtils.GetText(Math.Ceiling(_process.GetRevenue(_process.improvement, true,1).softCurrency)) + "/tap";
                nextRevenueString = UnityUtils.GetText(Math.Ceiling(_process.GetRevenue(_process.improvement + 1, true,1).softCurrency)) + "/tap";
            }
            else
            {
                category.gameObject.SetActive(true);
                _rateController.gameObject.SetActive(true);
                // Without a process the row is unbought: only the name shows, and the base revenue
                // is offered as the next gain.
                if (_process != null)
                {
                    _nameText.text = Localization.GetString(_investmentData.name) + Localization.GetString("investment_level").Replace("&value",_process.improvement.ToString());
                    actualRevenueString = UnityUtils.GetText(_process.GetRevenue(true).softCurrency) + SECONDS;
                    nextRevenueString = UnityUtils.GetText(_process.GetNextRevenue(true).softCurrency) + SECONDS;
                }
                else
                {
                    _nameText.text = Localization.GetString(_investmentData.name);
                    nextRevenueString = UnityUtils.GetText(Math.Ceiling(_investmentData.revenue.softCurrency)) + SECONDS;
                }
                SetRate(_process);
            }
            revenuText.text = actualRevenueString;
            description.text = Localization.GetString(_investmentData.desc);

            // SetProcess always rebinds the button; for an owned investment that leaves it with no
            // listener, and the improve binding below replaces it only when the process can
            // improve.
            SetProcess(_investmentData);

            // The sprite name is the data sprite's name plus a size suffix chosen by screen
            // resolution.
            _icon.sprite = SpritesCache.Find(_investmentData.sprite.name + (UnityUtils.IsLowResolution() ? "-150x150" : "-240x240"));
            if (_process != null && _process.CanImprove())
            {
                TuneButton(() => {
                    Improve(_process, Multiplier);
                    OnItemChanged(TypeOfChange.Improvement);
                }, true, "+" + nextRevenueString, null);
            }
            // Refreshes the price and the button label for the current multiplier after the
            // bindings above.
            UpdateContent(Multiplier);
        }

        /// <summary>
        /// Buys several levels at once: the price cache gives the price and the number of levels
        /// actually applied, which can differ from the request. The process is improved before the
        /// wallet is charged, so the analytics entry records the new level; it logs the requested
        /// multiplier, while the event carries the applied one. Afterwards the cache is refilled
        /// for the new level and the row is rebuilt.
        /// </summary>
        private void Improve(Process proc, int multiplier)
        {
            Investment process = (Investment)proc;
            var priceRevenuStruct = _processOwner.GetPriceCache().GetPriceAndRevenue(process.Data.name, multiplier, _playerWallet);
            var moneyData = new MoneyData();
            moneyData.softCurrency = priceRevenuStruct._price;
            process.Improve(priceRevenuStruct._multiplier);
            // Purchases during either of these tutorial steps are tagged tutorial rather than
            // improve-investment.
            bool isTutorial = _tutorial.IsCurrentStep("waitShipUpgrade2") || _tutorial.IsCurrentStep("waitStartInvestment3");
            var param = new Dictionary<string, object>{
                    { "location", "investments" }, { "name", _process.Data.name }, { "improvement", _process.improvement.ToString() }, { "type", isTutorial ? "tutorial" : "improve-investment" }, { "multiplier", multiplier.ToString() }
                };
            _playerWallet.BuyItem(moneyData, param);
            _processOwner.GetPriceCache().FillPrices(_process.Data.name, _process.improvement, _process);
            UpdateContent(Multiplier);
            // Ship upgrades also update the available ships and the stored ship level, and raise
            // their own event before the general one.
            if (process is ShipInvestment)
            {
                _upgradesOwner.CheckAvaibleShips((ShipInvestment)process);
                _upgradesOwner.SetLevel(_process.improvement);
                _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.upgrade_ship);
            }
            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.upgrade_investement, priceRevenuStruct._multiplier);
            SetInvestment();
        }

        /// <summary>
        /// A null process hides the revenue group and clears the percentage; otherwise the rate
        /// sets both the stars and the category sprite.
        /// </summary>
        private void SetRate(Process process)
        {
            if (process != null) {
                _ratePercent.text = process.GetRatePercentText();
                revenuGroup.gameObject.SetActive(true);
                var rate = process.GetRate();
                var spritename = UnityUtils.GetRateSpriteName(rate);
                _rateController.Set(rate, process.improvement);
                category.sprite = SpritesCache.Find(spritename);
            } else {
                _ratePercent.text = string.Empty;
                revenuGroup.gameObject.SetActive(false);
            }
        }

        private void OnPlayerMoneyChanged(object sender, EventArgsGeneric<MoneyData> e)
        {
            UpdateContent(Multiplier);
        }

        private void OnMultiplierChanged(object sender, EventArgsGeneric<int> e)
        {
            // Unity's overloaded == is true for a destroyed component, so an event that reaches a
            // destroyed row is ignored.
            if(this == null)
            {
                return;
            }
            _multiplier = e.SomeObject;
            UpdateContent(Multiplier);
        }

        /// <summary>
        /// For an owned investment the price and revenue come from the cache for this multiplier.
        /// The button looks enabled when the price is at most the player's soft currency, and its
        /// label becomes the rounded-up gain, per tap for exactly ShipInvestment and per second
        /// otherwise. For an unbought one only the base price is compared, so SetProcess must have
        /// set _processData first.
        /// </summary>
        private void UpdateContent(int multiplier)
        {
            if(_process != null)
            {
                var priceCache = _processOwner.GetPriceCache();
                var priceRevenue = priceCache.GetPriceAndRevenue(_process.Data.name, multiplier, _playerWallet);
                var moneyData = new MoneyData();
                moneyData.softCurrency = priceRevenue._price;
                if (_currencyPanel)
                {
                    _currencyPanel.SetMoney(moneyData);
                }
                disabler.UpdateState(priceRevenue._price <= _playerWallet.MoneyData.softCurrency);
                var revenue = Math.Ceiling(priceRevenue._revenue);
                buttonText.text = "+" + UnityUtils.GetText(revenue) + ((_process.GetType() == typeof(ShipInvestment)) ? "/tap" : SECONDS);
            }
            else
            {
                disabler.UpdateState(_processData.price.softCurrency <= _playerWallet.MoneyData.softCurrency);
            }
        }

        public void SetProcess(PayProcessData processData)
        {
            _processData = processData;
            // Buying is offered only when the owner reports a progress of exactly -1; otherwise
            // the button is cleared and gets no label or price.
            bool isCanBuy = _processOwner.GetProcessProgress(processData) == -1f;
            TuneButton(() => {
                var oldSoftCurrency = _playerWallet.MoneyData.softCurrency;
                // The new process is stored before the wallet is charged so the analytics entry
                // can name it and its level.
                _process = (Investment)_processOwner.AddProcess(processData);
                bool isTutorial = _tutorial.IsCurrentStep("waitShipUpgrade2") || _tutorial.IsCurrentStep("waitStartInvestment3");
                var param0 = new Dictionary<string, object>{
                        { "location", "investments" }, { "name", _process.Data.name }, { "improvement", _process.improvement.ToString() }, { "type", isTutorial ? "tutorial" : "buy-investment" }
                    };
                _playerWallet.BuyItem(processData.price, param0);
                // Prices are seeded for the new process so UpdateContent can read them during the
                // rebuild that follows.
                _processOwner.GetPriceCache().InitPrices(_process.Data.name, _process);
                SetInvestment();
                OnItemChanged(TypeOfChange.Buy);
            }, isCanBuy, isCanBuy ? "BUY" : string.Empty, isCanBuy ? processData.price : null);
        }

        /// <summary>
        /// An owned investment asks the cache whether the current multiplier is affordable; an
        /// unbought one compares its base price with soft currency; with neither, the result is
        /// false.
        /// </summary>
        private bool CanImprove()
        {
            if (_process != null)
            {
                return _processOwner.GetPriceCache().CanImprove(_process.Data.name, _playerWallet, Multiplier);
            }
            if(_investmentData != null)
            {
                return _playerWallet.MoneyData.softCurrency >= _investmentData.price.softCurrency;
            }
            return false;
        }
    }
}
