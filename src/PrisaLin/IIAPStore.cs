/*
 * In-app purchase store wired to a windows manager, wallet, player data and configs. Purchases and
 * price queries run as IEnumerator coroutines with callbacks for success, failure or the price,
 * and IAPPurchase carries the OnePF purchase with a double.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

namespace PrisaLin
{

    public interface IIAPStore
    {
        event EventHandler<EventArgsGeneric<OnePF.Purchase, double>> IAPPurchase;

        void SetDependencies(IWindowsManager popupsManager, IPlayerWallet playerWallet, IPlayerData playerData,IConfigs configs);
        ReadOnlyCollection<CurrencyIAPData> GetCurrencyIAPs();

        IEnumerator PurchaseProduct(string sku, Action onSucсess, Action onFail);
        IEnumerator QueryPrice(string sku,Action<string,string> onGetPrice);
        bool IsPossibleBuyIAP();
    }
}
