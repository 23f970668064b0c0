/*
 * Popup view driven by the missions list mediator. It hands out its item template and item
 * container, and shows the balance in a corner currency panel. Show and Hide only toggle its
 * GameObject, and IsDestroy returns false.
 */
using Common;
using UnityEngine;

namespace PrisaLin
{
	public class MissionsListPopup : ListPopup, IMissionsListPopup
	{
		[SerializeField]
		public CurrencyPanel cornerCurrencyPanel;
		[SerializeField]
		public MissionItemPanel item;

		public override bool IsDestroy
		{
			get { return false; }
		}

		public override float ItemHeight
		{
			// Row height comes from the template's RectTransform sizeDelta.y, so the template must
			// use a RectTransform.
			get { return ((RectTransform)item.transform).sizeDelta.y; }
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void SetMoney(MoneyData moneyData)
		{
			cornerCurrencyPanel.SetMoney(moneyData);
		}

		public MissionItemPanel GetTemplate()
		{
			return item;
		}

		public Transform GetParentForTemplate()
		{
			return base.itemsParent;
		}

		public MenuButtons Element
		{
			get
			{
				return MenuButtons.MissionsButton;
			}
		}
	}
}
