/*
 * Mission list popup that shows money and supplies the item template and the parent Transform for
 * it.
 */
namespace PrisaLin
{
    public interface IMissionsListPopup
    {
        void Hide();

		void Show();

        void SetMoney(MoneyData moneyData);

        MissionItemPanel GetTemplate();

        UnityEngine.Transform GetParentForTemplate();
    }
}
