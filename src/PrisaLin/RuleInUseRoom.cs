/*
 * Room rule for the current room, whatever its bought or available flags: the select-skin button
 * stays visible but not pressable, the buy controls hide and the bought group shows.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace PrisaLin
{
	public class RuleInUseRoom : RuleBaseForRoom
	{
		public override bool Check(Func<bool> checkPrice, RoomModelData data, Button setSkin, Button buy, Transform groupBuy, Transform groupBought)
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
