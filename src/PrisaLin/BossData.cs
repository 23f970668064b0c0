/*
 * Holds a boss's name, prefab name, duration, money, reward and hue values, and converts them to
 * and from a string-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace PrisaLin
{
	[Serializable]
	public class BossData : IDataSerializable
	{

		public string name = string.Empty;

		public string prefabName = string.Empty;

		public int duration = 60;

		public List<float> hueColors = new List<float> () { 0f };

		public int money;
		public int reward;


		public virtual void Initialize ()
		{

		}

		public virtual Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object> ();
			dic.Add ("name", name);
			dic.Add ("prefabName", prefabName);
			dic.Add ("duration", duration);
			dic.Add ("money", money);
			dic.Add ("reward", reward);
			// hueColors goes out as a float array and comes back as a list of doubles converted to
			// float.
			dic.Add ("hueColors", hueColors.ToArray());
			return dic;
		}

		public virtual void DeSerialize (Dictionary<string, object> dic)
		{
			name = ParseUtils.Parse ("name", dic, string.Empty);
			prefabName = ParseUtils.Parse ("prefabName", dic, string.Empty);
			// A missing key gives 0, not the field's default of 60.
			duration = ParseUtils.Parse ("duration", dic, 0);
			money = ParseUtils.Parse ("money", dic, 0);
			reward = ParseUtils.Parse ("reward", dic, 0);
            hueColors = ParseUtils.ParseList("hueColors", dic, new List<double>()).ConvertAll(tmp => (float)tmp);
		}
	}
}
