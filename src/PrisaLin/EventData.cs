/*
 * Defines an event with a name and a list of player choices, each choice holding a button text and
 * good and bad outcome texts, all round-tripped through string-keyed dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin {
	[System.Serializable]
	public class EventVariantForPlayer : IDataSerializable{
		public string buttonText = "rename_this";
		public string goodText = "rename_this";
		public string badText = "rename_this";
		public EventVariantForPlayer() {}
		
		public void Initialize() {
		}
	
		public  Dictionary<string, object> Serialize() {
			Dictionary<string, object> res = new Dictionary<string, object>();
			res.Add("buttonText", buttonText);
			res.Add("goodText", goodText);
			res.Add("badText", badText);
			return res;
		}
	
		public  void DeSerialize(Dictionary<string, object> dic) {
			// Missing keys give empty strings, not the "rename_this" field defaults.
			buttonText = ParseUtils.Parse("buttonText", dic, string.Empty);
			goodText = ParseUtils.Parse("goodText", dic, string.Empty);
			badText = ParseUtils.Parse("badText", dic, string.Empty);
		}
	}
	
	[System.Serializable]
	public class EventData : IDataSerializable{
		public string name = "rename_this";
		/// <summary>
		/// A new event starts with one default variant, so it is never created empty.
		/// </summary>
		public List<EventVariantForPlayer> variants = new List<EventVariantForPlayer>{
			new EventVariantForPlayer()
		};

		public EventData(){}
		
		public  void Initialize(){
		}
	
		public  Dictionary<string, object> Serialize(){
			Dictionary<string, object> res = new Dictionary<string, object>();
			res.Add("name", name);
			ParseUtils.SerializeArray("variants", res, variants);
			return res;
		}

		public  void DeSerialize(Dictionary<string, object> dic){
			name = ParseUtils.Parse("name", dic, string.Empty);
			// The list is replaced wholesale by what ParseUtils builds from "variants", dropping
			// the default entry.
			variants = ParseUtils.ParseSerializeArray<EventVariantForPlayer>("variants", dic);
		}		
	}

}
