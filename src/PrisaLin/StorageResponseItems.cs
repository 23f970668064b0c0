/*
 * Returns the raw jsonDoc value of an App42 storage reply to the caller without re-encoding it, so
 * the caller receives whatever MiniJSON produced as a plain object. On failure it decodes the
 * exception text and hands that dictionary to the exception action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using PrisaLin;
using Common;

namespace PrisaLin
{
    public class StorageResponseItems : App42CallBack
    {
        private string result = string.Empty;

        Action<object> callback = (object a) => {};
        Action<Dictionary<string, object>> exception = (Dictionary<string, object> a) => {};

		private StorageResponseItems(){

		}
		public StorageResponseItems(Action<object> _callback, Action<Dictionary<string, object>> _exception){
            callback = _callback;
            exception = _exception;
		}
        public void OnSuccess(object obj)
        {
            result = obj.ToString();
            // Logs the full raw reply on every success.
            Debug.Log(result);
            Dictionary<string, object> jsonDicAllData = (Dictionary<string, object>)MiniJSON.jsonDecode(result);
            // Narrows through app42, response and storage in turn, each call taking the previous
            // result.
            jsonDicAllData = ParseUtils.Parse("app42", jsonDicAllData, new Dictionary<string, object>());
            jsonDicAllData = ParseUtils.Parse("response", jsonDicAllData, new Dictionary<string, object>());
            jsonDicAllData = ParseUtils.Parse("storage", jsonDicAllData, new Dictionary<string, object>());

            // A reply with no jsonDoc key yields callback(null) rather than an empty value, so
            // callers must handle null.
            if (jsonDicAllData.ContainsKey("jsonDoc"))
            {
                callback(jsonDicAllData["jsonDoc"]);
            }
            else
            {
                callback(null);
            }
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
