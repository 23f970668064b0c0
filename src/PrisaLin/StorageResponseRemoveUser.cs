/*
 * When a remove request succeeds, clears the locally stored account through UserAccount.Clean and
 * quits the application. A failure is only logged and stored for getResult, and no callback runs.
 */
using UnityEngine;
using System;
using com.shephertz.app42.paas.sdk.csharp;

namespace PrisaLin
{
    public class StorageResponseRemoveUser : App42CallBack
    {
        private string result = string.Empty;

		public StorageResponseRemoveUser(){

		}

        public void OnSuccess(object obj)
        {
            result = obj.ToString();
            UserAccount.Clean();
            Application.Quit();
        }

        public void OnException(Exception e)
        {
            result = e.ToString();
            Debug.Log("Exception is : " + e);
        }

        public string getResult()
        {
            return result;
        }
    }
}
