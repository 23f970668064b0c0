/*
 * Holds the player's four currency balances in one MoneyData, which is restored on PlayerChanged
 * and written into player data before each save. Income from screen clicks, process events,
 * rewards and purchases goes through Add. Add updates each nonzero currency, can raise an earn
 * event for each one, and then raises MoneyChanged. BuyItem fills analytics metadata, picks an
 * event name and raises ItemPurchased before Spend subtracts the price.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;
using Zenject;

namespace PrisaLin
{
    public class PlayerWallet : IPlayerWallet
    {
        public event EventHandler<EventArgsGeneric<MoneyData>> MoneyChanged;
        public event EventHandler<EventArgsGeneric<Dictionary<string, object>, string>> ItemPurchased;

        private static Vector3 REFACTORING_VALUE = Vector3.zero;

        private readonly IPlayerEventsListener _playerEventsListener;
        private readonly IConfigs _configs;
        private readonly ITimersManager _timerManager;
        private readonly IInvestmentPriceCache _investmentPriceCache;
        private readonly IPlayerData _playerData;
        private readonly IClickScreenHandler _clickHandler;
        private readonly IProcessOwner _processOwner;
        private readonly ISaveManager _saveManager;
        private readonly ICalculateIndexStar _calculateIndexStar;


        [Inject]
        public PlayerWallet(
            IPlayerData playerData,
            IPlayerEventsListener playerEventsListener,
            IConfigs configs,
            ITimersManager timerManager,
            IInvestmentPriceCache investmentPriceCache,
            IClickScreenHandler clickHandler,
            IProcessOwner processOwner,
            ISaveManager saveManager, ICalculateIndexStar calculateIndexStar)
        {
            _playerData = playerData;
            _playerEventsListener = playerEventsListener;
            _configs = configs;
            _timerManager = timerManager;
            _investmentPriceCache = investmentPriceCache;
            _clickHandler = clickHandler;
            _processOwner = processOwner;
            _saveManager = saveManager;
            _calculateIndexStar = calculateIndexStar;
            // Subscriptions are made in Initialize; a second call would subscribe every handler
            // again and replace the balances with an empty MoneyData.
            Initialize();
        }

        private MoneyData PlayerMoney { get; set; }

        /// <summary>
        /// Only soft currency is reset; the other three balances stay.
        /// </summary>
        public void Reset()
        {
            PlayerMoney.softCurrency = 0;
        }

        public void Initialize()
        {
            PlayerMoney = new MoneyData();
            _playerData.PlayerChanged += OnPlayerChanged;
            _clickHandler.RevenueForClickScreen += OnRevenueForClickScreen;
            _processOwner.AddMoney += OnAddMoney;  
            _processOwner.AddMoneyFromInvestment += OnAddMoneyFromInvestment;
            _saveManager.BeforeSaving += OnBeforeSaving;
        }

        public void Save(IPlayerData data)
        {
            data.Money.hardCurrency = PlayerMoney.hardCurrency;
            data.Money.softCurrency = PlayerMoney.softCurrency;
            data.Money.prestigeCurrency = PlayerMoney.prestigeCurrency;
            data.Money.intelCurrency = PlayerMoney.intelCurrency;
        }

        public void Load(IPlayerData data)
        {
            if (data != null)
            {
                PlayerMoney.softCurrency = data.Money.softCurrency;
                PlayerMoney.hardCurrency = data.Money.hardCurrency;
                PlayerMoney.prestigeCurrency = data.Money.prestigeCurrency;
                PlayerMoney.intelCurrency = data.Money.intelCurrency;
            }
        }

        /// <summary>
        /// Returns the live balance object, not a copy.
        /// </summary>
        public MoneyData MoneyData => PlayerMoney;

        public void IapPurchased(CurrencyIAPData iap)
        {
            AddFromMousePos(iap.revenue);
        }

        public void AddFromMousePos(MoneyData revenue, bool isMultiple = false)
        {
            if(isMultiple)
                FlyAndAddMultiple(revenue, UnityEngine.Input.mousePosition);
            else
                FlyAndAdd(revenue, UnityEngine.Input.mousePosition);
        }

        public void AddFromCenter(MoneyData revenue)
        {
            // Screen size uses integer division; a 1081-pixel width gives x = 540.
            FlyAndAdd(revenue, new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2));
        }

        private void Spend(MoneyData loss)
        {
            PlayerMoney.hardCurrency -= loss.hardCurrency;
            PlayerMoney.softCurrency -= loss.softCurrency;
            PlayerMoney.prestigeCurrency -= loss.prestigeCurrency;
            PlayerMoney.intelCurrency -= loss.intelCurrency;
            // Subtracts each currency without a balance check; callers use CanBuy first.
            OnPlayerMoneyChanged(new EventArgsGeneric<MoneyData>(PlayerMoney));
        }

        public void BuyItem(MoneyData itemPrice, Dictionary<string, object> metaData)
        {
            if (metaData != null)
            {
                // Dictionary.Add throws on an existing key, so the metadata must not already
                // contain these keys.
                metaData.Add("Unobtanium_balance_before", PlayerMoney.hardCurrency.ToString());
                metaData.Add("coins_balance_before", PlayerMoney.softCurrency.ToString());
                metaData.Add("Intel_balance_before", PlayerMoney.intelCurrency.ToString());
                metaData.Add("Prestige_points_balance_before", PlayerMoney.prestigeCurrency.ToString());
                metaData.Add("Unobtanium_spent", itemPrice.hardCurrency.ToString());
                metaData.Add("coins_spent", itemPrice.softCurrency.ToString());
                metaData.Add("Intel_spent", itemPrice.intelCurrency.ToString());
                metaData.Add("Prestige_spent", itemPrice.prestigeCurrency.ToString());
            }

            // The last matching check wins, in the order prestige, Intel, unobtanium, coins; a
            // price with hard 5 and intel 2 is reported as soft_purchase_Intel.
            string nameEvent = "soft_purchase_coins";
            if (itemPrice.hardCurrency > 0)
            {
                nameEvent = "soft_purchase_unobtanium";
            }
            if (itemPrice.intelCurrency > 0)
            {
                nameEvent = "soft_purchase_Intel";
            }
            if (itemPrice.prestigeCurrency > 0)
            {
                nameEvent = "soft_purchase_prestige_points";
            }
            // Purchase listeners run before the balance changes, so during ItemPurchased the
            // balance is still the amount before the purchase.
            OnItemPurchased(metaData, nameEvent);
            Spend(itemPrice);
        }       

        public void Add(MoneyData revenu, bool withEvent)
        {
            // Zero amounts are skipped, so no earn event fires for a currency that did not change;
            // MoneyChanged is still raised once at the end.
            if (revenu.softCurrency != 0)
            {
                PlayerMoney.softCurrency += revenu.softCurrency;
                if (withEvent) _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.earn_sc, revenu.softCurrency);
            }
            
            if (revenu.hardCurrency != 0)
            {
                PlayerMoney.hardCurrency += revenu.hardCurrency;
                if (withEvent) _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.earn_hc, revenu.hardCurrency);
            }

            if (revenu.prestigeCurrency != 0)
            {
                PlayerMoney.prestigeCurrency += revenu.prestigeCurrency;
                if (withEvent) _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.earn_pc, revenu.prestigeCurrency);
            }

            if (revenu.intelCurrency != 0)
            {
                PlayerMoney.intelCurrency += revenu.intelCurrency;
                if (withEvent) _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.earn_ic, revenu.intelCurrency);
            }

            OnPlayerMoneyChanged(new EventArgsGeneric<MoneyData>(PlayerMoney));
        }

        public float GetResetCurrSystem(PlayerData data, ResetGameData resetData, IConfigs configs)
        {
            // Uses only the reset coefficient and the current star index; the data and configs
            // arguments are not read.
            return resetData.starSystemCoef * _calculateIndexStar.Calculate();
        }

        public bool CanBuy(MoneyData price)
        {
            return MoneyData.softCurrency >= price.softCurrency
                   && MoneyData.hardCurrency >= price.hardCurrency
                   && MoneyData.prestigeCurrency >= price.prestigeCurrency
                   && MoneyData.intelCurrency >= price.intelCurrency;
        }

        public IInvestmentPriceCache GetPriceCache()
        {
            return _investmentPriceCache;
        }

        protected virtual void OnPlayerMoneyChanged(EventArgsGeneric<MoneyData> e)
        {
            EventHandler<EventArgsGeneric<MoneyData>> handler = MoneyChanged;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnItemPurchased(Dictionary<string, object> metaData, string nameEvent)
        {
            EventHandler<EventArgsGeneric<Dictionary<string, object>, string>> handler = ItemPurchased;
            if (handler != null) handler(this, new EventArgsGeneric<Dictionary<string, object>, string>(metaData, nameEvent));
        }

        private void FlyAndAdd(MoneyData revenu, Vector3 fromPos)
        {
            // The start position is not used; the revenue is added at once with earn events.
            Add(revenu, true);
        }

        private void FlyAndAddMultiple(MoneyData revenu, Vector3 fromPos)
        {
            // Only soft currency is added. Add raises no event, so earn_sc fires once, below.
            if(revenu.softCurrency != 0)
            {
                // All nonzero currencies in revenu are added here, without events; nothing is
                // added when softCurrency is zero.
                Add(revenu, false);
                _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.earn_sc, revenu.softCurrency);
            }
        }

        private void OnAddMoneyFromInvestment(object sender, EventArgsGeneric<MoneyData> e)
        {
            // Investment income is added without earn events, unlike OnAddMoney and screen clicks.
            Add(e.SomeObject, false);
        }

        private void OnBeforeSaving(object sender, EventArgs e)
        {
            Save(_playerData);
        }

        private void OnAddMoney(object sender, EventArgsGeneric<MoneyData, HowToAddMoney> e)
        {
            // The HowToAddMoney value is not read; all money added here raises earn events.
            Add(e.SomeFirstObject, true);
        }

        private void OnRevenueForClickScreen(object sender, EventArgsGeneric<MoneyData> e)
        {
            Add(e.SomeObject, true);
        }

        private void OnPlayerChanged(object sender, EventArgs e)
        {
            Load(_playerData);
        }

        
    }
}
