/*
 * Ship rule for an owned, available ship that is not current: it shows an active select-skin
 * button and the bought group and hides the buy controls. Otherwise it returns false without
 * touching the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace PrisaLin
{
	public class RuleAvailableBoughtShip : RuleBaseForShip
	{
		public override bool Check(Func<bool> checkPrice, ShipModelData data, Button setSkin, Button buy, Transform groupBuy, Transform groupBought, IPlayerData playerData)
		{
			if (data.isBought == false) return false;
			if (data.isAvailable == false) return false;
			if (data.isCurrent == true) return false;

			setSkin.gameObject.SetActive(true);
			setSkin.interactable = true;
			buy.gameObject.SetActive(false);
			groupBuy.gameObject.SetActive(false);
			groupBought.gameObject.SetActive(true);

			return true;
		}
	}
}
