/*
 * Room rule for an unavailable room that is not current. It clears the room's isNew flag and hides
 * the select-skin button. It shows the buy button non-interactable, with every
 * DisabledColorComponent under it, inactive ones included, set to its disabled look.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace PrisaLin
{
	public class RuleUnAvailableRoom : RuleBaseForRoom
	{
		public override bool Check(Func<bool> checkPrice, RoomModelData data, Button setSkin, Button buy, Transform groupBuy, Transform groupBought)
		{
			if (data.isAvailable == true) return false;
			if (data.isCurrent == true) return false;

			data.isNew = false;

			setSkin.interactable = false;
			setSkin.gameObject.SetActive(false);

			groupBuy.gameObject.SetActive(true);
			buy.gameObject.SetActive(true);
			buy.interactable = false;
			groupBought.gameObject.SetActive(false);

			DisabledColorComponent[] arrDisColor = buy.gameObject.GetComponentsInChildren<DisabledColorComponent>(true);
			Disable(arrDisColor, true);

			return true;
		}
	}
}
