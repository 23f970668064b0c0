/*
 * Pairs a coefficient with a bonus type name, and resolves that name to the ValueType enum on
 * first use and when serializing.
 */
using System.Collections.Generic;
using UnityEngine;


using System;

namespace PrisaLin {
	[Serializable]
    public class ModifierData : IDataSerializable {
        [SerializeField]
        public float coef = 1f;
        [SerializeField]
        public string type = string.Empty;

        ValueType tp = ValueType.count;

        public ModifierData() {
        }

        public ValueType typeBonus { get {
                // count acts as "unresolved"; once parsed, tp is kept, and an unknown name makes
                // Enum.Parse throw.
                if (tp == ValueType.count && type != string.Empty) {
                    tp = (ValueType)Enum.Parse(typeof(ValueType), type);
                }
                return tp;
            } 
        }

        public string GetDesc() {
            return string.Format("{0} {1}", type, coef);
        }

		public void Initialize(){
		}

		public Dictionary<string, object> Serialize(){
			Dictionary<string, object> res = new Dictionary<string, object>();
			res.Add("coef", (double)coef);
			// With an empty type, tp stays count, so "count" is written.
			res.Add("type", typeBonus.ToString());
			return res;
		}

		public void DeSerialize(Dictionary<string, object> dic){
			// A missing coef reads as 0, not the field default of 1.
			coef = (float)ParseUtils.Parse("coef", dic, 0.0);
			type = ParseUtils.Parse("type", dic, string.Empty);
		}

	}

}
