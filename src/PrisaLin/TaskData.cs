/*
 * A task definition that converts to and from a dictionary. Its reward and sprite are nested as
 * sub-dictionaries built by their own Serialize and DeSerialize. count1 is stored under "count",
 * and the counts list goes under "countsStrs" as an array of doubles. DeSerialize refills the
 * existing counts list in place and passes the nested dictionaries to the existing reward and
 * sprite objects. Initialize, Serialize and DeSerialize are virtual and can be overridden.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin 
{
    [System.Serializable]
	public class TaskData : IDataSerializable 
	{
        /// <summary>
        /// Unity's own serialization skips this field, but the dictionary form includes it.
        /// </summary>
        [System.NonSerialized]
		public double count1;

		public string name = string.Empty;
		public string eventName = string.Empty;
		/// <summary>
		/// Skipped by Unity serialization, yet written and read by the dictionary methods under
		/// "countsStrs".
		/// </summary>
		[System.NonSerialized]
		public List<double> counts = new List<double>();
        /// <summary>
        /// Kept by Unity serialization; neither Serialize nor DeSerialize touches this list.
        /// </summary>
        [SerializeField]
		public List<string> countsStrs = new List<string>();
		public bool once = false;
        public string format = string.Empty;
		public MoneyData reward = new MoneyData();

		public SpriteData sprite = new SpriteData();

		//------------------------
		public virtual void Initialize()
		{
			
		}

		//------------------------
		public virtual Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("name", name);
			result.Add("eventName", eventName);
			result.Add("count", count1);
			result.Add("countsStrs", counts.ToArray());
			result.Add("once", once);
			result.Add("format", format);
			result.Add("reward", reward.Serialize());
			result.Add("sprite", sprite.Serialize());
			return result;
		}

		//------------------------
		public virtual void DeSerialize (Dictionary<string, object> dic)
		{
			name = ParseUtils.Parse<string>("name", dic, string.Empty);
			eventName = ParseUtils.Parse<string>("eventName", dic, string.Empty);
			count1 = ParseUtils.Parse<double>("count", dic, 0);
			var tmpList = ParseUtils.ParseList<double>("countsStrs", dic, new List<double>());
			// Clearing first stops a repeated DeSerialize from appending. Stored values [1, 2]
			// leave exactly [1, 2], whatever the list held before.
			counts.Clear();
			for(int i = 0; i < tmpList.Count; i++)
				counts.Add(tmpList[i]);
			once = ParseUtils.Parse<bool>("once", dic, false);
			format = ParseUtils.Parse<string>("format", dic, string.Empty);
			// An absent reward key yields an empty dictionary, so reward.DeSerialize runs with no
			// entries; the sprite below works the same way.
			var tmpDic = ParseUtils.Parse<Dictionary<string, object>>("reward", dic, new Dictionary<string, object>());
			reward.DeSerialize(tmpDic);
			tmpDic = ParseUtils.Parse<Dictionary<string, object>>("sprite", dic, new Dictionary<string, object>());
			sprite.DeSerialize(tmpDic);
		}
	}
}
