/*
 * Persists a data object as JSON text, keyed by the lowercased name of its runtime type, and loads
 * it back the same way. Subclasses supply the format by overriding ToJson and FromJson. Save
 * writes ToJson output to the file behind the resource "~" plus that name and, while IsSafe holds,
 * also to the bare-name resource. Load requests the bare-name resource, turns whatever arrives
 * into text and parses it, retrying with the "~" resource when FromJson reports failure. Load
 * dereferences _ResourcesManager, which this class never assigns, so a subclass has to set it
 * first.
 */
using System;
using System.IO;
using UnityEngine;

using Common;

namespace PrisaLin
{
	public class DataContext
	{
		protected IResourcesManager _ResourcesManager;
		protected IBuildConfig _BuildConfig;
		protected IPoolManager _PoolManager;

		//------------------------
		public virtual bool IsSafe
		{
			// Defaults to true, so Save writes both files unless a subclass overrides this.
			get { return true; }
		}

		//------------------------
		public void Save()
		{
			// Keys come from the runtime type: a subclass named PlayerData maps to "playerdata"
			// and "~playerdata".
			string name = this.GetType().Name.ToLower();
			var res = ResourcesConfig.GetItem("~" + name);
			if(res == null)
				throw new UnityException("invalid resource ~" + name);
			string path = res.GetPathByDestination();
			// The destination may be a file URL; removing the scheme leaves a plain path that
			// StreamWriter can open.
			path = path.Replace("file://", string.Empty);
			// StreamWriter created this way overwrites any existing file at the path.
			using (StreamWriter writer = new StreamWriter(path)) 
			{
			    writer.WriteLine(ToJson());
			}

			// When IsSafe is true, the same JSON also goes to the bare-name resource, which is the
			// one Load reads first.
			if(IsSafe)
			{
				res = ResourcesConfig.GetItem(name);
				path = res.GetPathByDestination();
				path = path.Replace("file://", string.Empty);
				using (StreamWriter writer = new StreamWriter(path)) 
				{
				    writer.WriteLine(ToJson());
				}
			}
		}

		//------------------------
		public void Load(Action callbackDone = null)
		{
			// Turns whatever the resource manager delivered into text and parses it; the request
			// at the end of Load invokes it.
			Action<object> tmpAction = delegate(object dt) 
			{
				// When nothing is delivered, the object's own ToJson output is fed back through
				// FromJson, and callbackDone still fires afterwards.
				if(dt == null)
				{
					string json = ToJson();
					FromJson(json);
					return;
				}
				string data = string.Empty;
				if(dt is WWW)
				{
					WWW www = (WWW)dt;
					data = www.text;
				}
				else if(dt is byte[])
				{
					data = System.Text.Encoding.UTF8.GetString(dt as byte[]);
				}
				else
				{
					// Any type other than WWW or byte[] is cast to TextAsset, so an unexpected
					// type throws InvalidCastException here.
					TextAsset textAsset = (TextAsset)dt;
					data = textAsset.text;
				}
				bool result = FromJson(data);
				if(!result)
				{//если расшифровать файл в самоу игре не прошло, то пытаемся развернуть ресурсы по умолчанию
					// callbackDone is not tied to this retry; the outer callback invokes it as
					// soon as tmpAction returns.
					_ResourcesManager.GetResource("~" + this.GetType().Name.ToLower(), (object d)=>
					{
						string err = string.Empty;
						string text = string.Empty;
						if(d is WWW)
						{
							WWW www = (WWW)d;
							err = www.error;
							text = www.text;
						}
						else if(d is byte[])
						{
							// The fallback decodes bytes through HelpersUtils, while the first
							// attempt uses UTF-8 directly.
							text = HelpersUtils.GetText((byte[])d);
						}
						else
						{
							Debug.LogError(this.GetType().Name.ToLower());
							TextAsset textAsset = (TextAsset)d;
							text = textAsset.text;
						}
						result = FromJson(text);
						if(!result)
						{
							// Only a WWW result supplies an error string; for byte or TextAsset
							// input the logged error part is empty.
							CrashHandler.AddMessage("load " + this.GetType().Name.ToLower(), "fail : " + err);
						}
					});
				}
			};
    		_ResourcesManager.GetResource(this.GetType().Name.ToLower(), (object resource)=>
			{
				tmpAction(resource);
				if(callbackDone != null)
					callbackDone();
			});
		}

		//------------------------
		public virtual bool FromJson(string json)
		{
			// The base version reports failure, so without an override Load always goes on to
			// request the "~" resource.
			return false;
		}

		//------------------------
		public virtual string ToJson()
		{
			// The base version returns an empty string, so Save writes only a line break when
			// ToJson is not overridden.
			return string.Empty;
		}
	}
}
