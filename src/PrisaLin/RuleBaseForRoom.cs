using UnityEngine;
using UnityEngine.UI;
using System;

namespace PrisaLin
{
	/// <summary>
	/// Base for the room button rules: Check matches nothing and returns false, and Disable passes
	/// one flag to every DisabledColorComponent in the array.
	/// </summary>
	public class RuleBaseForRoom
	{
		public virtual bool Check(Func<bool> checkPrice, RoomModelData data, Button setSkin, Button buy, Transform groupBuy, Transform groupBought)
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
