/*
 * Unity view for the boost store popup, driven by a mediator through its interface. It shows and
 * hides itself by toggling its GameObject, pushes one money value into two currency panels, and
 * hands out the serialized item template and the inherited items parent so that list entries can
 * be created under it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class BusinessListStorePopup : ListPopup, IBusinessListStorePopup
    {
		[SerializeField]
		private CurrencyPanel cornerCurrencyPanel;
        [SerializeField]
        private BoostItemPanel item;
        [SerializeField]
        private CurrencyPanel panelSC;


        public event EventHandler<EventArgsGeneric<IWindow>> Opened;
        public event EventHandler<EventArgsGeneric<IWindow>> BeforeClose;

        /// <summary>
        /// Returns false so the window is kept and reused rather than destroyed.
        /// </summary>
        public override bool IsDestroy { get { return false; } }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

		public void SetMoney(MoneyData money)
		{
			panelSC.SetMoney(money);
			cornerCurrencyPanel.SetMoney(money);
		}

		public BoostItemPanel GetTemplate()
        {
            return item;
        }

		public Transform GetParentForTemplate()
		{
			return itemsParent;
		}
	}
}
