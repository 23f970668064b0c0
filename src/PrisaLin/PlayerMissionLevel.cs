/*
 * Serializable record of a level per mission type. It round-trips through a dictionary keyed
 * "typeMission" and "level".
 */
using UnityEngine;
using System.Collections.Generic;


namespace PrisaLin
{
    [System.Serializable]
    public class PlayerMissionLevel : IDataSerializable
    {
        public int level;
        public string typeMission = string.Empty;

        public PlayerMissionLevel()
        {
        }

        public void Initialize()
        {
        }

        public Dictionary<string, object> Serialize()
        {
            var serializedObj = new Dictionary<string, object>();
            serializedObj.Add("typeMission", typeMission);
            serializedObj.Add("level", level);
            return serializedObj;
        }

        /// <summary>
        /// Keys that fail to parse leave typeMission empty and level 0, per the fallbacks passed
        /// here.
        /// </summary>
        public void DeSerialize(Dictionary<string, object> dic)
        {
            typeMission = ParseUtils.Parse<string>("typeMission", dic, string.Empty);
            level = ParseUtils.Parse<int>("level", dic, 0);
        }
    }
}
