/*
 * App42 callback for inserting the player's document into storage: OnSuccess copies the returned
 * document id into UserAccount.UserDbID and then runs the success action, while OnException passes
 * the error, parsed from the exception's text, to the failure action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

namespace PrisaLin
{
    /// <summary>
    /// After the player's document is inserted, this records the returned document id as the
    /// user's id in the database.
    /// </summary>
    public class StorageInsertResponse : App42CallBack
    {
        private string result = string.Empty;

        Action callback = () => {};
        Action<Dictionary<string, object>> exception = (Dictionary<string, object> a) => {};

        public StorageInsertResponse(IPlayerData _data, Action _callback, Action<Dictionary<string, object>> _exception)
        {
            callback = _callback;
            exception = _exception;
        }

        public void OnSuccess(object obj)
        {
            result = obj.ToString();

            if (obj is Storage)
            {
                IList<Storage.JSONDocument> jsonDocList = ((Storage)obj).GetJsonDocList();
                for (int i = 0; i < jsonDocList.Count; i++)
                {
                    // Each document overwrites the id, so the last document's id in the reply is
                    // kept; a reply with no documents leaves UserDbID unchanged.
                    UserAccount.UserDbID = jsonDocList[i].GetDocId();
                }
            }
            callback();
        }

        public void OnException(Exception e)
        {
            result = e.ToString();
            Debug.Log("Exception is : " + e);

            // The exception's text is decoded as JSON into a dictionary for the caller.
            exception((Dictionary<string, object>)MiniJSON.jsonDecode(result));
        }
    }
}
