// App42 callback for a user-service call (create user): reports true on success, false on failure.
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;

namespace PrisaLin
{
    public class UserResponse : App42CallBack
    {
        private Action<bool> callback = (bool a) => { };

        public UserResponse(Action<bool> _callback)
        {
            callback = _callback;
        }

        public void OnSuccess(object obj)
        {
            callback(true);
        }

        public void OnException(Exception e)
        {
            Debug.Log("Exception is : " + e);
            callback(false);
        }
    }
}
