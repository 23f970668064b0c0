using UnityEngine;
using UnityEngine.UI;
using System;

namespace PrisaLin
{
	/// <summary>
	/// Ship rule for an available ship that is neither bought nor current. It hides the select-skin
	/// button and shows the buy group, enabling the buy button only when checkPrice returns true.
	/// It also clears the disabled look on every DisabledColorComponent under the button, inactive
	/// ones included.
	/// </summary>
	public class RuleAvailableForSaleShip : RuleBaseForShip
	{
		public override bool Check(Func<bool> checkPrice, ShipModelData data, Button setSkin, Button buy, Transform groupBuy, Transform groupBought, IPlayerData playerData)
		{
			if (data.isBought == true) return false;
			if (data.isAvailable == false) return false;
			if (data.isCurrent == true) return false;

			setSkin.gameObject.SetActive(false);
			setSkin.interactable = false;
			buy.gameObject.SetActive(true);
			buy.interactable = checkPrice();
			groupBuy.gameObject.SetActive(true);
			groupBought.gameObject.SetActive(false);

			DisabledColorComponent[] arrDisColor = buy.gameObject.GetComponentsInChildren<DisabledColorComponent>(true);
			Disable(arrDisColor, false);

			return true;
		}
	}
}
