// App42 callback for the query of a user document by Facebook token: reports (found, document JSON, document id).
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

namespace PrisaLin
{
    public class UserFbResponse : App42CallBack
    {
        private Action<bool, string, string> callback = (bool a, string b, string c) => { };

        // The player data is taken for the caller's signature; the caller updates it itself.
        public UserFbResponse(IPlayerData _data, Action<bool, string, string> _callback)
        {
            callback = _callback;
        }

        /// <summary>
        /// Reports the first document found that is not the player's own one (UserAccount.UserDbID):
        /// the player's own document is no other account to switch to.
        /// </summary>
        public void OnSuccess(object obj)
        {

            var storage = obj as Storage;
            if (storage != null)
            {
                foreach (Storage.JSONDocument doc in storage.GetJsonDocList())
                {
                    if (doc.GetDocId() != UserAccount.UserDbID)
                    {
                        callback(true, doc.GetJsonDoc(), doc.GetDocId());
                        return;
                    }
                }
            }
            callback(false, string.Empty, string.Empty);
        }

        /// <summary>
        /// The server answers "not found" with an exception, so a failure means no document.
        /// </summary>
        public void OnException(Exception e)
        {
            Debug.Log("Exception is : " + e);
            callback(false, string.Empty, string.Empty);
        }
    }
}
