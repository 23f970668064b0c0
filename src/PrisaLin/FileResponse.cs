/*
 * Handles an App42 upload-service reply. It pulls the file URL out of the decoded JSON, loads that
 * file through the resources manager and gives its text to the callback. A missing URL or a failed
 * load gives the callback an empty string. Load errors and service exceptions also go to the
 * exception handler as a dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

namespace PrisaLin
{
	public class FileResponse : App42CallBack
	{
		string result = string.Empty;
		private Action<string> callback = (string a) => { };
		private Action<Dictionary<string, object>> exception = (Dictionary<string, object> a) => { };
		private Common.IResourcesManager resourcesManager;

		/// <summary>
		/// Private, so callers must supply both handlers and the loader.
		/// </summary>
		private FileResponse()
		{
		}

		public FileResponse(Action<string> _callback,
		                    Action<Dictionary<string, object>> _exception,
		                    Common.IResourcesManager _resourcesManager)
		{
			callback = _callback;
			exception = _exception;
			resourcesManager = _resourcesManager;
		}

		public void OnSuccess(object obj)
		{
			result = obj.ToString();
			Debug.Log("RESULT = "+result);
			var dict = (Dictionary<string, object>)MiniJSON.jsonDecode(result);
			// Each call goes one level deeper along app42, response, upload, files and file, with
			// an empty dictionary, and for the url an empty string, as the fallback value.
			dict = ParseUtils.Parse<Dictionary<string, object>>("app42", dict, new Dictionary<string, object>());
			dict = ParseUtils.Parse<Dictionary<string, object>>("response", dict, new Dictionary<string, object>());
			dict = ParseUtils.Parse<Dictionary<string, object>>("upload", dict, new Dictionary<string, object>());
			dict = ParseUtils.Parse<Dictionary<string, object>>("files", dict, new Dictionary<string, object>());
			dict = ParseUtils.Parse<Dictionary<string, object>>("file", dict, new Dictionary<string, object>());
			string fileUrl = ParseUtils.Parse<string>("url", dict, string.Empty);
			// An empty url means nothing usable was found, so the callback gets an empty string
			// and no load starts.
			if (fileUrl!=string.Empty)
			{
				Debug.Log(fileUrl);
				Common.LoadAsynchData wWWData = new Common.LoadAsynchData ();
				wWWData.wwwLoader = new WWW(fileUrl);
				wWWData.callbackDone = OnFileLoaded;
				resourcesManager.LoadResource(wWWData, OnFileLoaded);
			}
			else
			{
				callback(string.Empty);
			}
		}

		private void OnFileLoaded(Common.LoadAsynchData data)
		{
			if (data.wwwLoader.error==null)
			{
				callback(data.wwwLoader.text);
				Debug.Log("Все готово!");
			}
			else
			{
				// On failure the exception handler gets the WWW error under "error", and the
				// callback still fires with an empty string, so callers see both.
				exception( new Dictionary<string, object>{{"error", data.wwwLoader.error}});
				callback(string.Empty);
			}
		}

		public void OnException(Exception e)
		{
			result=e.ToString();
			Debug.Log("Exception is : "+e);
			var dict = (Dictionary<string, object>)MiniJSON.jsonDecode(result);
			exception(dict);
		}

		public String getResult()
		{
			return result;
		}
	}
}
