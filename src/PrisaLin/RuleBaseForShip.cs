using UnityEngine;
using UnityEngine.UI;
using System;

namespace PrisaLin
{
	/// <summary>
	/// Base for the ship button rules: Check matches nothing and returns false, and Disable passes
	/// one flag to every DisabledColorComponent in the array.
	/// </summary>
	public class RuleBaseForShip
	{
		public virtual bool Check(Func<bool> checkPrice, ShipModelData data, Button setSkin, Button buy, Transform groupBuy, Transform groupBought, IPlayerData playerData)
		{
			return false;
		}

		public void Disable(DisabledColorComponent[] arr, bool disable)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				arr[i].Disable(disable);
			}
		}
	}
}
