/*
 * Completion handler for saving a user. Success runs the success action; failure decodes the
 * exception text and passes that dictionary to the exception action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using PrisaLin;
using AssemblyCSharp;

namespace PrisaLin
{
    public class StorageResponseSaveUser : App42CallBack
    {
        private string result = string.Empty;

        Action callback = () => {};
        Action<Dictionary<string, object>> exception = (Dictionary<string, object> a) => {};

		private StorageResponseSaveUser(){

		}
		/// <summary>
		/// Both actions are invoked without null checks, so both must be supplied.
		/// </summary>
		public StorageResponseSaveUser(Action _callback, Action<Dictionary<string, object>> _exception){
            callback = _callback;
            exception = _exception;
		}

        public void OnSuccess(object obj)
        {
            // The reply object is ignored and result is not set here, so getResult stays empty
            // after a success.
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
