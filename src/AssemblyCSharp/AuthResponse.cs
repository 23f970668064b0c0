/*
 * Passes App42 user lookups to a single Action<bool, string>. On success it gets true and the
 * user's name. On an exception it gets false and an empty string.
 */
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;

namespace AssemblyCSharp
{
	public class AuthResponse : App42CallBack
	{
		private bool handled=false;
		string result = string.Empty;
		private Action<bool, string> callback = (bool a, string b) => { };

		public AuthResponse(Action<bool, string> _callback)
		{
			callback = _callback;
		}

		public void OnSuccess(object obj)
		{
			User user = (User)obj;
			result = user.ToString();
			Debug.Log("UserName : " + user.GetUserName());
			callback(true, user.GetUserName());
		}

		public void OnException(Exception e)
		{   
			// Only the first exception reaches the callback. Later ones just leave handled set to
			// true.
			if (!handled)
			{
				this.callback(false, string.Empty);
			}
			handled = true;
		}

		public String getResult()
		{
			return result;
		}
	}
}
