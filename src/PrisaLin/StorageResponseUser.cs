/*
 * Merges a player's saved data from an App42 storage reply with the local copy, keeping whichever
 * has the later UpdateAt. The reply's jsonDoc is loaded into a scratch PlayerData from the pool
 * manager, and both timestamps are parsed. Only a strictly newer remote copy is written into the
 * IPlayerData given to the constructor. The success action then runs; on failure the exception
 * text is decoded and that dictionary goes to the exception action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using PrisaLin;
using Common;

namespace PrisaLin
{
    public class StorageResponseUser : App42CallBack
    {
        private string result = string.Empty;
        private IPlayerData data = null;
        private Common.IPoolManager _poolManager;


        Action callback = () => {};
        Action<Dictionary<string, object>> exception = (Dictionary<string, object> a) => {};

		private StorageResponseUser(){

		}
		public StorageResponseUser(Common.IPoolManager poolManager, IPlayerData _data, Action _callback, Action<Dictionary<string, object>> _exception){
            _poolManager = poolManager;
			data = _data;
            callback = _callback;
            exception = _exception;
		}
        public void OnSuccess(object obj)
        {
            result = obj.ToString();

            Dictionary<string, object> jsonDicAllData = (Dictionary<string, object>)MiniJSON.jsonDecode(result);
            jsonDicAllData = ParseUtils.Parse("app42", jsonDicAllData, new Dictionary<string, object>());
            jsonDicAllData = ParseUtils.Parse("response", jsonDicAllData, new Dictionary<string, object>());
            jsonDicAllData = ParseUtils.Parse("storage", jsonDicAllData, new Dictionary<string, object>());

            try
            {
                Dictionary<string, object> savingDic = ParseUtils.Parse("jsonDoc", jsonDicAllData, new Dictionary<string, object>());
                if (savingDic.Count != 0)
                {
                    // The cast needs the concrete PlayerData; any other implementation throws, the
                    // outer catch handles it, and the merge is skipped.
                    PlayerData curLocalData = (PlayerData)data;

                    string jsonDocSaving = MiniJSON.jsonEncode(savingDic);
                    PlayerData testLocalData = _poolManager.Create<PlayerData>();
                    // The reply is loaded into the scratch copy first, so its UpdateAt can be
                    // compared before the real data is touched.
                    testLocalData.Update(jsonDocSaving, false);

                    // If the remote timestamp cannot be parsed, the outer catch logs the error and
                    // the local data stays as it is.
                    DateTime updateTest = DateTime.Parse(testLocalData.UpdateAt);
                    DateTime updateLocal;
                    updateLocal = new DateTime();
                    try
                    {
                        updateLocal = DateTime.Parse(curLocalData.UpdateAt);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("ERROR "+e.Message);
                        // An unparsable local timestamp falls back to DateTime.MinValue, so any
                        // parsable remote time replaces the local data.
                        updateLocal = new DateTime();
                    }

                    // The comparison is strictly greater, so equal timestamps keep the local copy.
                    bool isTestDataNew = updateTest > updateLocal;

                    if (isTestDataNew)
                    {
                        data.Update(jsonDocSaving, true);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Error parse "+e.Message);
            }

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
