/*
 * Serializable name plus lock state for an item. It converts to and from a string-keyed
 * dictionary, storing the enum as its integer value.
 */
using UnityEngine;
using System.Collections.Generic;


namespace PrisaLin
{
    [System.Serializable]
    public class ObjectState : IDataSerializable
    {
        public string name = string.Empty;
        public ItemState state = ItemState.Locked;

        public ObjectState()
        {
        }

        public ObjectState(string _name, ItemState _state)
        {
            name = _name;
            state = _state;
        }

        public void Initialize()
        {
        }

        public Dictionary<string, object> Serialize()
        {
            var serializedObj = new Dictionary<string, object>();
            serializedObj.Add("name", name);
            serializedObj.Add("state", (int)state);
            return serializedObj;
        }

        /// <summary>
        /// Parses with string.Empty and 0 as fallback values, so the state falls back to the enum
        /// member whose value is 0.
        /// </summary>
        public void DeSerialize(Dictionary<string, object> dic)
        {
            name = ParseUtils.Parse<string>("name", dic, string.Empty);
            state = (ItemState)(ParseUtils.Parse<int>("state", dic, 0));
        }
    }
}
