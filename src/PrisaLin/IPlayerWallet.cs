/*
 * Player wallet holding MoneyData. Money comes in through Add, from the mouse position, from the
 * center, or from an IAP, and goes out through BuyItem with a metadata dictionary. CanBuy checks a
 * price first. MoneyChanged and ItemPurchased report changes, Load and Save exchange state with
 * IPlayerData, and Reset is a separate call.
 */
using System;
using System.Collections.Generic;

namespace PrisaLin
{
    public interface IPlayerWallet
    {
        #region Events
        event EventHandler<EventArgsGeneric<MoneyData>> MoneyChanged;
        event EventHandler<EventArgsGeneric<Dictionary<string, object>, string>> ItemPurchased;
        #endregion

        void BuyItem(MoneyData price, Dictionary<string, object> metaData);

        MoneyData MoneyData { get; }

        void AddFromMousePos(MoneyData revenu, bool isMultiple = false);
        void IapPurchased(CurrencyIAPData iap);
        /// <summary>
        /// withEvent defaults to true, so callers that leave it out do not pass false.
        /// </summary>
        void Add(MoneyData revenu, bool withEvent= true);
        void Load(IPlayerData data);

        void Save(IPlayerData data);
        void AddFromCenter(MoneyData moneyData);
        bool CanBuy(MoneyData money);

        void Reset();
    }
}
