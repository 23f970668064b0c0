/*
 * Pairs a level number with a price that starts as a new MoneyData.
 */
using UnityEngine;

namespace PrisaLin 
{
	public class UpgradeData
	{
		public int Level;
		public MoneyData price = new MoneyData();
	}

}
