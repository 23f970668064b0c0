using UnityEngine;
using UnityEngine.UI;
using System;

namespace PrisaLin
{
	/// <summary>
	/// Ship rule for the current ship, whatever its bought or available flags: the select-skin
	/// button stays visible but not pressable, the buy controls hide and the bought group shows.
	/// </summary>
	public class RuleCurrentShip : RuleBaseForShip
	{
		public override bool Check(Func<bool> checkPrice, ShipModelData data, Button setSkin, Button buy, Transform groupBuy, Transform groupBought, IPlayerData playerData)
		{
			if (data.isCurrent == false) return false;
			setSkin.gameObject.SetActive(true);
			setSkin.interactable = false;
			buy.gameObject.SetActive(false);
			groupBuy.gameObject.SetActive(false);
			groupBought.gameObject.SetActive(true);

			return true;
		}
	}
}
