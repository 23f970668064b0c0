/*
 * After a statistics document is inserted, copies the returned document id into the player's
 * StatisticsID and then runs the success action. On failure it decodes the exception text and
 * passes that dictionary to the exception action.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using AssemblyCSharp;


namespace PrisaLin
{
    public class StorageResponseInsertStatistics : App42CallBack
    {
        private string result = string.Empty;
        private PlayerData data = null;


        Action callback = () => {};
        Action<Dictionary<string, object>> exception = (Dictionary<string, object> a) => {};

		private StorageResponseInsertStatistics(){

		}
		public StorageResponseInsertStatistics(IPlayerData _data, Action _callback, Action<Dictionary<string, object>> _exception){
			// The cast needs the concrete PlayerData; any other IPlayerData implementation throws
			// InvalidCastException here.
			data = (PlayerData)_data;
            callback = _callback;
            exception = _exception;
		}
        public void OnSuccess(object obj)
        {
            result = obj.ToString();
            Debug.Log("RESULT = "+result);

            if (obj is Storage)
            {
                Storage response = (Storage)obj;
                IList<Storage.JSONDocument> jsonDocList = response.GetJsonDocList();

                // Each document id overwrites the one before, so the last one wins: with ids A
                // then B, StatisticsID ends as B. An empty list leaves it unchanged.
                for (int i = 0; i < response.GetJsonDocList().Count; i++)
                {
                    data.StatisticsID = jsonDocList[i].GetDocId();
                }
            }   
            // Also runs when obj is not a Storage, in which case StatisticsID is left as it was.
            callback();
        }

        public void OnException(Exception e)
        {
            result = e.ToString();
            Debug.Log("Exception is : " + e);

            Dictionary<string, object> jsonDicAllData = (Dictionary<string, object>)MiniJSON.jsonDecode(result);

            exception(jsonDicAllData);
        }

        public string getResult()
        {
            return result;
        }
    }
}
