/*
 * Holds a ship level's number, a figure name and a list of room upgrade names, converted to and
 * from a string-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
	[Serializable]
	public class ShipLevel : IDataSerializable
	{
		[SerializeField]
		public int level ;
		[SerializeField]
		public string figure = string.Empty;
		[SerializeField]
		public List<string> roomUpgrades = new List<string>();

		public void Initialize ()
		{

		}

		public Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object>();
			dic.Add ("figure", figure);
			dic.Add ("level", level);
			dic.Add ("roomUpgrades", roomUpgrades.ToArray());
            return dic;
		}

		public void DeSerialize (Dictionary<string, object> dic)
		{
			figure = ParseUtils.Parse ("figure", dic, string.Empty);
			level = ParseUtils.Parse ("level", dic, 0);
			// roomUpgrades is replaced by a new list; missing keys give an empty list, an empty
			// figure and level 0.
			roomUpgrades = ParseUtils.ParseList ("roomUpgrades", dic, new List<string>());
		}
	}
}
