/*
 * Extends CrewMemberData with a guard count and a task sprite, merging its own dictionary keys
 * with the ones the base class writes and reads.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

namespace PrisaLin {
    [Serializable]
    public class VIPMemberData : CrewMemberData, IDataSerializable {

        public int guardsCount = 2;
        public SpriteData taskSprite = new SpriteData();

        public VIPMemberData() {    
        }

        public override void Initialize() {
        }

        public override Dictionary<string, object> Serialize() {
            Dictionary<string, object> res = new Dictionary<string, object>();
            res.Add("guardsCount", guardsCount);
            res.Add("taskSprite", taskSprite.Serialize());
            Dictionary<string, object> parentRes = base.Serialize();
            // Dictionary.Add throws if the base result also holds "guardsCount" or "taskSprite",
            // so the two key sets must stay disjoint.
            foreach(KeyValuePair<string, object> kvp in parentRes) {
                res.Add(kvp.Key, kvp.Value);
            }

            return res;
        }

        public override void DeSerialize(Dictionary<string, object> dic) {
            base.DeSerialize(dic);
            // A missing key gives 0 guards, not the field default of 2.
            guardsCount = ParseUtils.Parse("guardsCount", dic, 0);
            Dictionary<string, object> tmpDic1 =
                ParseUtils.Parse("taskSprite", dic, new Dictionary<string, object>());
            taskSprite.DeSerialize(tmpDic1);
        }

    }
}
