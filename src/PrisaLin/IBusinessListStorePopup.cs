// Contract of the store list view (BusinessListStorePopup).
using UnityEngine;

namespace PrisaLin
{
    public interface IBusinessListStorePopup
    {
        void Hide();

        void Show();

        void SetMoney(MoneyData money);

        BoostItemPanel GetTemplate();

        Transform GetParentForTemplate();
    }
}
