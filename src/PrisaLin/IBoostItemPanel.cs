// Contract of one boost or currency pack row in the store (BoostItemPanel).
namespace PrisaLin
{
    public interface IBoostItemPanel
    {
        /// <summary>
        /// Takes the binder that ties this row's controls to LogicAtomEnumStoreItem keys.
        /// </summary>
        void SetDependencies(Common.IBinder<LogicAtomEnumStoreItem> binder);

        void SetMoney(MoneyData money);

        void SetButtonText(string text);

        void DisableButton();

        void EnableButton();

        void SetProgress(float progress);

        void EnableProgress(bool isEnabled);

        /// <summary>
        /// The revenue is passed in as a string next to the BoostData, not as a number.
        /// </summary>
        void SetBoost(BoostData boost, string revenueText);

        void SetIAP(CurrencyIAPData iapData);

        /// <summary>
        /// The IAP price is passed as text, apart from the CurrencyIAPData that SetIAP receives.
        /// </summary>
        void SetIAPPrice(string price);

        void ActivateIAPButton(bool isActive);

        void Destroy();
    }
}
