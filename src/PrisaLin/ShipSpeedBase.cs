/*
 * Ship speed configuration: ShipSpeedData holds two tuning floats and a list of
 * ShipSpeedIntervalData. Each interval describes one speed range with sounds, a color and
 * modifiers. Serialize nests each interval's dictionary, which in turn nests its modifiers, into
 * object arrays, and DeSerialize rebuilds both levels through ParseUtils.ParseSerializeArray. The
 * audio clips are runtime-only and never pass through the dictionary.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace PrisaLin{

	[Serializable]
	public class ShipSpeedIntervalData : IDataSerializable{

		/// <summary>
		/// Written and read as a plain int with fallback 0; intervals are not sorted by it here, so
		/// list order stays as stored.
		/// </summary>
		public int  index				= 0;
		public string sound_0           = String.Empty;
		public string sound_1           = String.Empty;
		/// <summary>
		/// A range from fromSpeed to toSpeed; both default to 0, and no check here orders them.
		/// </summary>
		public float fromSpeed			= 0;
		public float toSpeed			= 0;
		public string colorHex			= string.Empty;
		public float colorHue			= 0;
		public bool isWarp				= false;

		public List<ModifierData> modifiers = new List<ModifierData>();

		/// <summary>
		/// Excluded from Unity serialization and from Serialize/DeSerialize. After a load these
		/// clips keep whatever was assigned before, which is null on a fresh instance.
		/// </summary>
		[NonSerialized]
		public AudioClip clip_0;

		[NonSerialized]
		public AudioClip clip_1;
		
		public ShipSpeedIntervalData(){}

		public virtual void Initialize(){
			
		}

		public virtual Dictionary<string, object> Serialize(){
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("index", index);
			dic.Add("sound_0", sound_0);
            dic.Add("sound_1", sound_1);
			dic.Add("fromSpeed", (double)fromSpeed);
			dic.Add("toSpeed", (double)toSpeed);
			dic.Add("colorHex", colorHex);
			dic.Add("colorHue", (double)colorHue);
			List<object> temp = new List<object>();
			for (int i = 0; i < modifiers.Count; i ++){
				temp.Add(modifiers[i].Serialize());
			}
			dic.Add("modifiers", temp.ToArray());
			// Written after modifiers, but lookup is by key, so the order does not matter on load.
			dic.Add("isWarp", isWarp);
			return dic;
		}

		public virtual void DeSerialize(Dictionary<string, object> dic){

			index = ParseUtils.Parse<int>("index", dic, 0);

			sound_0 = ParseUtils.Parse<string>("sound_0", dic, string.Empty);
			sound_1 = ParseUtils.Parse<string>("sound_1", dic, string.Empty);

			fromSpeed = (float)ParseUtils.Parse<double>("fromSpeed", dic, 0);
			toSpeed = (float)ParseUtils.Parse<double>("toSpeed", dic, 0);
			colorHex = ParseUtils.Parse<string>("colorHex", dic, string.Empty);
			colorHue = (float)ParseUtils.Parse<double>("colorHue", dic, 0);

			modifiers = ParseUtils.ParseSerializeArray<ModifierData>("modifiers", dic);
			isWarp = ParseUtils.Parse<bool>("isWarp", dic, false);
		}

	}

	[Serializable]
	public class ShipSpeedData : IDataSerializable{

		public float clickFillPart 				= 0;
		public float emptySpeed 				= 0;

		public List<ShipSpeedIntervalData> intervals = new List<ShipSpeedIntervalData>();
		
		public ShipSpeedData(){}

		public virtual void Initialize(){
		}

		public virtual Dictionary<string, object> Serialize(){
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("clickFillPart", (double)clickFillPart);
			dic.Add("emptySpeed", (double)emptySpeed);

			List<object> temp = new List<object>();
			for (int i = 0; i < intervals.Count; i ++){
				temp.Add(intervals[i].Serialize());
			}
			dic.Add("intervals", temp.ToArray());
			return dic;
		}

		public virtual void DeSerialize(Dictionary<string, object> dic){
			clickFillPart = (float)ParseUtils.Parse<double>("clickFillPart", dic, 0);
			emptySpeed = (float)ParseUtils.Parse<double>("emptySpeed", dic, 0);
			// The whole list is replaced, so any clips set on the earlier interval objects go with
			// them.
			intervals = ParseUtils.ParseSerializeArray<ShipSpeedIntervalData>("intervals", dic);
		}
	}
}
