/*
 * Mission pool configuration: level and reward thresholds, human and reward-add ranges, and five
 * lists of nested records for types, difficulties, rewards, boosts and subs. Each nested class
 * shown here follows the same IDataSerializable pattern. The top-level Serialize turns each list
 * into an object array of dictionaries, and DeSerialize rebuilds each list through
 * ParseUtils.ParseSerializeArray. Keys must match by name on both sides, or a value is read as
 * missing. Loaded lists and arrays replace the initializer values wholesale.
 */
using System;
using System.Collections.Generic;
using Common;

namespace PrisaLin
{
    [Serializable]
	public class MissionsPoolData : IDataSerializable{

        /// <summary>
        /// Text pieces for one mission type: a name, an icon reference and three string lists named
        /// beginnings, middles and endings, written as string arrays.
        /// </summary>
        [Serializable]
		public class TypeDescription : IDataSerializable{

			public string				name = string.Empty;
			public string				icon = string.Empty;
			public List<string>			beginnings = new List<string>();
			public List<string>			middles = new List<string>();
			public List<string>			endings = new List<string>();

			public TypeDescription(){

			}

			public virtual void Initialize(){
				
			}
			
			public virtual Dictionary<string, object> Serialize(){
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("name", name);
				dic.Add("icon", icon);
				dic.Add("beginnings", beginnings.ToArray());
				dic.Add("middles", middles.ToArray());
				dic.Add("endings", endings.ToArray());
				return dic;
			}
			
			public virtual void DeSerialize(Dictionary<string, object> dic){
				name = ParseUtils.Parse<string>("name", dic, string.Empty);
				icon = ParseUtils.Parse<string>("icon", dic, string.Empty);
				beginnings = ParseUtils.ParseList<string>("beginnings", dic, new List<string>());
				// Unlike beginnings, a missing middles or endings key yields a one-element list
				// holding an empty string, so Count is 1 rather than 0 for these two.
				middles = ParseUtils.ParseList<string>("middles", dic, new List<string>{ string.Empty} );
				endings = ParseUtils.ParseList<string>("endings", dic, new List<string>{ string.Empty} );
			}
		}

        /// <summary>
        /// Duration bounds and two prices for one difficulty; both prices default to 1
        /// intelCurrency.
        /// </summary>
        [Serializable]
		public class DifficultyData : IDataSerializable{
			public float					minDuration = 60;
			public float 					maxDuration = 600;
			public MoneyData				startPrice = new MoneyData(){intelCurrency = 1};
			public MoneyData				skipPrice = new MoneyData(){intelCurrency = 1};

			public DifficultyData(){

			}

			public virtual void Initialize(){
				
			}
			
			public virtual Dictionary<string, object> Serialize(){
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("minDuration", (double)minDuration);
				dic.Add("maxDuration", (double)maxDuration);
				dic.Add("startPrice", startPrice.Serialize());
				dic.Add("skipPrice", skipPrice.Serialize());	
				return dic;
			}
			
			public virtual void DeSerialize(Dictionary<string, object> dic){
				minDuration = (float)ParseUtils.Parse<double>("minDuration", dic, 0);
				maxDuration = (float)ParseUtils.Parse<double>("maxDuration", dic, 0);
			
				// Prices load into the existing MoneyData objects. A missing key passes an empty
				// dictionary, and MoneyData decides what that leaves in the price.
				Dictionary<string, object> tempDic = ParseUtils.Parse<Dictionary<string, object>>("startPrice", dic, new Dictionary<string, object>());
				startPrice.DeSerialize(tempDic);

				tempDic = ParseUtils.Parse<Dictionary<string, object>>("skipPrice", dic, new Dictionary<string, object>());
				skipPrice.DeSerialize(tempDic);
			}
		}

        /// <summary>
        /// One reward entry: a name, scMultiplier and boostMultiplier defaulting to 1, and float
        /// fields hc and pc defaulting to 0.
        /// </summary>
        [Serializable]
		public class MissionReward: IDataSerializable{
			public string 			name = "Some Reward";
			public float			scMultiplier = 1;
			public float			hc;
			public float			pc;
			public float			boostMultiplier = 1;
			
			public MissionReward(){

			}

			public virtual void Initialize(){
				
			}
			
			public virtual Dictionary<string, object> Serialize(){
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("name", name);
				dic.Add("scMultiplier", (double)scMultiplier);
				dic.Add("hc", (double)hc);
				dic.Add("pc", (double)pc);
				dic.Add("boostMultiplier", (double)boostMultiplier);
				return dic;
			}
			
			/// <summary>
			/// Fallbacks differ from the initializers. A dictionary without "boostMultiplier" loads
			/// 0, not 1, and one without "name" loads an empty string, not "Some Reward".
			/// </summary>
			public virtual void DeSerialize(Dictionary<string, object> dic){
				name = ParseUtils.Parse<string>("name", dic, string.Empty);
				scMultiplier = (float)ParseUtils.Parse<double>("scMultiplier", dic, 0);
				hc = (float)ParseUtils.Parse<double>("hc", dic, 0);
				pc = (float)ParseUtils.Parse<double>("pc", dic, 0);
				boostMultiplier = (float)ParseUtils.Parse<double>("boostMultiplier", dic, 0);
			}
		}

        /// <summary>
        /// Named set of nick and description strings; both lists are written as arrays, and a
        /// missing key loads an empty list.
        /// </summary>
        [Serializable]
		public class SubData : IDataSerializable{

			public string				name	= string.Empty;
			public List<string>			nicks	= new List<string>();
			public List<string>			descs	= new List<string>();

			public SubData(){

			}

			public virtual void Initialize(){
				
			}
			
			public virtual Dictionary<string, object> Serialize(){
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("name", name);
				dic.Add("nicks", nicks.ToArray());
				dic.Add("descs", descs.ToArray());
				return dic;
			}
			
			public virtual void DeSerialize(Dictionary<string, object> dic){
				name = ParseUtils.Parse<string>("name", dic, string.Empty);
				nicks = ParseUtils.ParseList<string>("nicks", dic, new List<string>());
				descs = ParseUtils.ParseList<string>("descs", dic, new List<string>());
			}
		}

		/// <summary>
		/// Five ascending default entries starting at 0; DeSerialize replaces the whole array, so
		/// its length comes from the loaded data.
		/// </summary>
		public int[]					succeedsForLevel = new int[]{0, 5, 20, 50, 100};
		/// <summary>
		/// Six ascending default entries; like the array above, a loaded array replaces it with
		/// whatever length the data holds.
		/// </summary>
		public int[]					ratingsForRewards = new int[]{0, 5, 9, 16, 27, 35};
		/// <summary>
		/// The min/max pairs default to 1–3 and 1–5; no check here keeps min at or below max.
		/// </summary>
		public int						minHumans = 1;
		public int						maxHumans = 3;
		public int						minRewardAdd = 1;
		public int						maxRewardAdd = 5;
		public List<TypeDescription>	types = new List<TypeDescription>();   
		public List<DifficultyData>		difficulties = new List<DifficultyData>();
		public List<MissionReward>		rewards = new List<MissionReward>();
		public List<BoostData>			boosts = new List<BoostData>();
		public List<SubData>			subs = new List<SubData>();
	
		public MissionsPoolData(){

		}

		public virtual void Initialize(){
			
		}

		public virtual Dictionary<string, object> Serialize(){
			Dictionary<string, object> dic = new Dictionary<string, object>();
			// The int arrays go in directly as int[], unlike the nested lists, which are converted
			// entry by entry.
			dic.Add("succeedsForLevel", succeedsForLevel);
			dic.Add("ratingsForRewards", ratingsForRewards);
			dic.Add("minHumans", minHumans);
			dic.Add("maxHumans", maxHumans);
			dic.Add("minRewardAdd", minRewardAdd);
			dic.Add("maxRewardAdd", maxRewardAdd);

			List<object> temp = new List<object>();
			for (int i = 0; i < types.Count; i ++){
				temp.Add(types[i].Serialize());
			}
			dic.Add("types", temp.ToArray());

			temp = new List<object>();
			for (int i = 0; i < difficulties.Count; i ++){
				temp.Add(difficulties[i].Serialize());
			}
			dic.Add("difficulties", temp.ToArray());

			temp = new List<object>();
			for (int i = 0; i < rewards.Count; i ++){
				temp.Add(rewards[i].Serialize());
			}
			dic.Add("rewards", temp.ToArray());

			temp = new List<object>();
			for (int i = 0; i < boosts.Count; i ++){
				temp.Add(boosts[i].Serialize());
			}
			dic.Add("boosts", temp.ToArray());

			temp = new List<object>();
			for (int i = 0; i < subs.Count; i ++){
				temp.Add(subs[i].Serialize());
			}
			dic.Add("subs", temp.ToArray());
			return dic;
		}
		
		public virtual void DeSerialize(Dictionary<string, object> dic){
			// A missing key yields an empty list, so the array becomes length 0 instead of keeping
			// the default entries.
			succeedsForLevel = ParseUtils.ParseList<int>("succeedsForLevel", dic, new List<int>()).ToArray();
			ratingsForRewards = ParseUtils.ParseList<int>("ratingsForRewards", dic, new List<int>()).ToArray();
			// Ints fall back to 0 here, not to the current field value, so a missing maxHumans
			// loads 0 rather than 3.
			minHumans = ParseUtils.Parse<int>("minHumans", dic, 0);
			maxHumans = ParseUtils.Parse<int>("maxHumans", dic, 0);
			minRewardAdd = ParseUtils.Parse<int>("minRewardAdd", dic, 0);
			maxRewardAdd = ParseUtils.Parse<int>("maxRewardAdd", dic, 0);
			types = ParseUtils.ParseSerializeArray<TypeDescription>("types", dic);
			difficulties = ParseUtils.ParseSerializeArray<DifficultyData>("difficulties", dic);
			rewards = ParseUtils.ParseSerializeArray<MissionReward>("rewards", dic);
			boosts = ParseUtils.ParseSerializeArray<BoostData>("boosts", dic);
			subs = ParseUtils.ParseSerializeArray<SubData>("subs", dic);
		}
	}
}
