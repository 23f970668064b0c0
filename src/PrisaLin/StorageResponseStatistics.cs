/*
 * Loads player statistics from an App42 storage reply. The decoded response is narrowed to its
 * jsonDoc object, re-encoded as JSON and passed to the IStatisticsManager's FromJson, and then the
 * success action runs. An empty document or a caught parse error is logged as an error instead,
 * and the success action still runs. On failure the exception text is decoded and that dictionary
 * goes to the exception action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using Common;

namespace PrisaLin
{
    public class StorageResponseStatistics : App42CallBack
    {
        private string result = string.Empty;
        private IPlayerData data = null;
        private IStatisticsManager staticsMngr;


        Action callback = () => {};
        Action<Dictionary<string, object>> exception = (Dictionary<string, object> a) => {};

		private StorageResponseStatistics(){

		}
		public StorageResponseStatistics(IPlayerData _data, IStatisticsManager _staticsMngr, Action _callback, Action<Dictionary<string, object>> _exception){
			data = _data;
            callback = _callback;
            exception = _exception;
            staticsMngr = _staticsMngr;
		}
        public void OnSuccess(object obj)
        {
            result = obj.ToString();

            Dictionary<string, object> jsonDicAllData = (Dictionary<string, object>)MiniJSON.jsonDecode(result);
            // The app42, response and storage keys are taken in turn outside the try, so an error
            // in these steps skips the success action.
            jsonDicAllData = ParseUtils.Parse("app42", jsonDicAllData, new Dictionary<string, object>());
            jsonDicAllData = ParseUtils.Parse("response", jsonDicAllData, new Dictionary<string, object>());
            jsonDicAllData = ParseUtils.Parse("storage", jsonDicAllData, new Dictionary<string, object>());

            try
            {
                Dictionary<string, object> storageDic = ParseUtils.Parse("jsonDoc", jsonDicAllData, new Dictionary<string, object>());
                // With an empty jsonDoc, FromJson is not called and this call leaves the
                // statistics manager unchanged.
                if (storageDic.Count != 0)
                {
                    string jsonDocStatistics = MiniJSON.jsonEncode(storageDic);

                    staticsMngr.FromJson(jsonDocStatistics);
                }
                else
                {
                    Debug.LogError("Error resultDic.Count != 0");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Error parse "+e.Message);
            }
            // Reached after a load, an empty document or a caught error, so this action alone does
            // not tell the caller which of these happened.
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
