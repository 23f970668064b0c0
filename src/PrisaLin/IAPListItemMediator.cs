/*
 * Store entry for a real-money currency pack. It creates the panel, shows the IAP button with a
 * loading price label, and starts a coroutine that asks the store for the pack's price and writes
 * it to the label when it arrives. The buy button is gated by the store's billing check. A
 * successful purchase credits the wallet through IapPurchased, and the failure callback does
 * nothing.
 */
using System;
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class IAPListItemMediator : IListItemMediator
    {
        private readonly CurrencyIAPData _iapData;
        private readonly IListViewItemsHolder _listViewItemsHolder;
        private readonly IPlayerWallet _playerWallet;
        private readonly IProcessOwner _processOwner;
        private readonly IModifiedMoneyByCrewMembers _modifiedMoneyByCrewMembers;
        private readonly IPlayerData _playerData;
        private readonly IIAPStore _iapStore;
        private readonly ICoroutine _coroutineEngine;
        private readonly IBoostItemPanel _boostItemPanel;
        private readonly IPoolManager _poolManager;
        private readonly Action _buyItem;

        public IAPListItemMediator(
          CurrencyIAPData iapData,
          IListViewItemsHolder listViewItemsHolder,
          IPlayerWallet playerWallet,
          IProcessOwner processOwner,
          IModifiedMoneyByCrewMembers modifiedMoneyByCrewMembers,
          IPlayerData playerData,
          IIAPStore iapStore,
          ICoroutine coroutineEngine,
         BoostItemPanel template,
         IPoolManager poolManager,
         Transform parent,
          Action buyItem
          )
        {
            _iapData = iapData;
            _listViewItemsHolder = listViewItemsHolder;
            _playerWallet = playerWallet;
            _processOwner = processOwner;
            _modifiedMoneyByCrewMembers = modifiedMoneyByCrewMembers;
            _playerData = playerData;

            _iapStore = iapStore;
            _coroutineEngine = coroutineEngine;
            _buyItem = buyItem;
            _boostItemPanel = _listViewItemsHolder.CreateViewItem<BoostItemPanel>(template, parent);
            _poolManager = poolManager;
            Initialize();
        }

        public void SetMenuMediator(IMenuMediator menuMediator)
        {
        }

        private void Initialize()
        {
            IBinder<LogicAtomEnumStoreItem> binder = _poolManager.Create<Binder<LogicAtomEnumStoreItem>>();
            _boostItemPanel.SetDependencies(binder);
            binder.BindAction(LogicAtomEnumStoreItem.BuyIAP, IsPossibleBuyIAP, OnBuyIAP);
            _boostItemPanel.SetIAP(_iapData);
            _boostItemPanel.SetButtonText(Localization.GetString("Purchase"));
            _boostItemPanel.ActivateIAPButton(true);
            // This placeholder stays until the QueryPrice callback arrives. The callback's sku
            // argument is ignored.
            _boostItemPanel.SetIAPPrice(Localization.GetString("loading"));
            _coroutineEngine.StartCoroutine(_iapStore.QueryPrice(_iapData.sku, ((strSku, price) => { _boostItemPanel.SetIAPPrice(price); })));
        }

        private bool IsPossibleBuyIAP(string elementName, string buttonName, Action<object[]> args)
        {
            // Delegates the check to the store and logs the result on every check.
            bool isPossibleBuy = _iapStore.IsPossibleBuyIAP();
            Debug.Log("billing supported = " + isPossibleBuy);
            return isPossibleBuy;
        }

        private void OnBuyIAP()
        {
            Debug.Log("OnBuyIAP");
            // Only the success callback changes state, by crediting the wallet with this pack.
            _coroutineEngine.StartCoroutine(
                     _iapStore.PurchaseProduct(
                         _iapData.sku,
                         () => { _playerWallet.IapPurchased(_iapData); },
                         () => { }
                     )
             );
        }

        /// <summary>
        /// Only the holder and the panel are torn down here, since this mediator subscribes to no
        /// events.
        /// </summary>
        public void Destroy()
        {
            _listViewItemsHolder.Clear();
            _boostItemPanel.Destroy();
        }
    }
}
