// App42 callback for the query of a user document by Game Center id: reports (found, document JSON, document id).
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

namespace PrisaLin
{
    public class UserGCResponse : App42CallBack
    {
        private Action<bool, string, string> callback = (bool a, string b, string c) => { };

        public UserGCResponse(Action<bool, string, string> _callback)
        {
            callback = _callback;
        }

        /// <summary>
        /// Reports the first document found; an answer with no document gives (false, "", "").
        /// </summary>
        public void OnSuccess(object obj)
        {

            var storage = obj as Storage;
            if (storage != null && storage.GetJsonDocList().Count > 0)
            {
                Storage.JSONDocument doc = storage.GetJsonDocList()[0];
                callback(true, doc.GetJsonDoc(), doc.GetDocId());
            }
            else
            {
                callback(false, string.Empty, string.Empty);
            }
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
