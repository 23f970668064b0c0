/*
 * Turns an App42 storage reply into a success flag and JSON text for a single callback. On success
 * it sends true with the re-encoded jsonDoc object. On failure it sends false with an empty
 * string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using AssemblyCSharp;
using Common;

namespace PrisaLin
{
    public class StorageResponseDoc : App42CallBack
    {
        private string result = string.Empty;
        private Action<bool, string> callback = (bool a, string b) => {};


		private StorageResponseDoc(){

		}
		public StorageResponseDoc(Action<bool, string> _callback){
            callback = _callback;
		}
        public void OnSuccess(object obj)
        {
            result = obj.ToString();

            Dictionary<string, object> jsonDicAllData = (Dictionary<string, object>)MiniJSON.jsonDecode(result);
            jsonDicAllData = ParseUtils.Parse("app42", jsonDicAllData, new Dictionary<string, object>());
            jsonDicAllData = ParseUtils.Parse("response", jsonDicAllData, new Dictionary<string, object>());
            jsonDicAllData = ParseUtils.Parse("storage", jsonDicAllData, new Dictionary<string, object>());

            // There is no emptiness check here, so a reply without jsonDoc still reports true,
            // with whatever Parse returned encoded as JSON.
            Dictionary<string, object> storageDic = ParseUtils.Parse("jsonDoc", jsonDicAllData, new Dictionary<string, object>());
            callback(true, MiniJSON.jsonEncode(storageDic));
        }

        public void OnException(Exception e)
        {
            result = e.ToString();
            Debug.Log("Exception is : " + e);

            // The exception text is not decoded here; the caller only receives the false flag.
            callback(false, string.Empty);
        }

        public string getResult()
        {
            return result;
        }
    }
}
