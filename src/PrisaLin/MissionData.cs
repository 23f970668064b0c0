/*
 * Describes a mission on top of the business data: level, difficulty, description keys, text data,
 * type, the humans list and a skip price. GetDesc localizes the three description keys and passes
 * the joined text through textData. CreateProcess instantiates a Mission through the DI container
 * and gives it a fresh MissionData rebuilt from Serialize. Serialization writes the parent keys
 * first and reads the parent fields before its own.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;

namespace PrisaLin
{
	[Serializable]
	public class MissionData : BusinessData
	{

		public int level;

		/// <summary>
		/// Static and writable, so any assignment changes these values for every mission.
		/// </summary>
		public static int SIMPLE = 0;
		public static int MEDIUM = 1;
		public static int HARD = 2;
		public static int NUMBER = 3;

		public int dificult;

		public List<string> desc_keys = new List<string>();

		[SerializeField]
		public TextKeysData textData = new TextKeysData ();

		public string type = string.Empty;

		public List<string> humans = new List<string>();

		public MoneyData skipPrice = new MoneyData ();

		public string GetDesc()
		{
			string result = string.Empty;
			// Any count other than exactly three keys returns an empty string; with three, the
			// localized strings are joined by single spaces before textData.GetText runs on the
			// result.
			if (desc_keys.Count == 3) 
			{
				result = Localization.GetString (desc_keys [0]) + " " + Localization.GetString (desc_keys [1]) + " " + Localization.GetString (desc_keys [2]);
				result = textData.GetText (result);
			 
			}
			return result;
		}

		public override IProcess CreateProcess(DiContainer container)
		{
			Mission process = container.Instantiate<Mission>();

            Dictionary<string, object> dic = Serialize();
			// The round trip through the dictionary gives the process its own data object.
			process.Data = new MissionData();
            process.Data.DeSerialize(dic);
			return process;
		}

		#region IDataSerializable implementation

		public override void Initialize()
		{
		}
        public override Dictionary<string, object> Serialize()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
            var parent_dic = base.Serialize();
            foreach (var pair in parent_dic)
            {
                dic.Add(pair.Key, pair.Value);
            }
            // These are added after the parent keys, so none may repeat sprite, revenue, price,
            // name or duration, or Add throws.
            dic.Add("desc_keys", desc_keys.ToArray());
			dic.Add ("textData", textData.Serialize ());
			dic.Add ("type", type);
			dic.Add ("level", level);
			dic.Add ("humans", humans.ToArray());
			dic.Add ("skipPrice", skipPrice.Serialize ());
			dic.Add ("dificult", dificult);
			return dic;
		}

        public override void DeSerialize(Dictionary<string, object> dic)
		{
            base.DeSerialize(dic);
            this.desc_keys = ParseUtils.ParseList("desc_keys", dic, new List<string>());
			var textData_dic = ParseUtils.Parse("textData", dic, new Dictionary<string, object>());
			this.textData.DeSerialize(textData_dic);
			this.type = ParseUtils.Parse("type", dic, string.Empty);
			this.level = ParseUtils.Parse("level", dic, 0);
			humans = ParseUtils.ParseList("humans", dic, new List<string>());
			// The textData_dic variable is reused for the skipPrice dictionary; skipPrice is
			// filled without a Reset, unlike revenue and price in the parent classes.
			textData_dic = ParseUtils.Parse("skipPrice", dic, new Dictionary<string, object>());
			skipPrice.DeSerialize(textData_dic);
			dificult = ParseUtils.Parse("dificult", dic, 0);
		}

		#endregion
	}
}
