/*
 * Handles an App42 storage reply for a config document. On success it narrows the decoded JSON to
 * its jsonDoc object, re-encodes it, passes the text to the IConfigs given to the constructor, and
 * then runs the success action. On failure it decodes the exception text and passes that
 * dictionary to the exception action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using PrisaLin;

namespace PrisaLin
{
    public class StorageResponseConfig : App42CallBack
    {
        private string result = string.Empty; 
        private IConfigs data = null;


        Action callback = () => {};
        Action<Dictionary<string, object>> exception = (Dictionary<string, object> a) => {};

		private StorageResponseConfig(){

		}
		public StorageResponseConfig(IConfigs _data, Action _callback, Action<Dictionary<string, object>> _exception){
			data = _data;
            callback = _callback;
            exception = _exception;
		}
        public void OnSuccess(object obj)
        {
            result = obj.ToString();

            Dictionary<string, object> jsonDicAllData = (Dictionary<string, object>)MiniJSON.jsonDecode(result);
            // The reply is narrowed by app42, then response, then storage. These steps sit outside
            // the try, so an error here skips both data.Update and the success action.
            jsonDicAllData = ParseUtils.Parse("app42", jsonDicAllData, new Dictionary<string, object>());
            jsonDicAllData = ParseUtils.Parse("response", jsonDicAllData, new Dictionary<string, object>());
            jsonDicAllData = ParseUtils.Parse("storage", jsonDicAllData, new Dictionary<string, object>());

            try
            {
                Dictionary<string, object> storageDic = ParseUtils.Parse("jsonDoc", jsonDicAllData, new Dictionary<string, object>());
                // An empty jsonDoc leaves the config untouched and logs nothing.
                if (storageDic.Count != 0)
                {
                    data.Update(MiniJSON.jsonEncode(storageDic));
                }
            }
            catch (Exception e)
            {
                Debug.LogError("1. Error " + e.Message);
            }
            // Runs after an update, after an empty document, and after a caught error alike.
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
