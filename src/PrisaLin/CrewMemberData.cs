/*
 * Serializable base record for crew members: a name, a prefab, a sprite and a room. It converts to
 * and from a string-keyed dictionary, which the subclasses extend by calling these virtual
 * methods.
 */
namespace PrisaLin
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	[Serializable]
	public class CrewMemberData : IDataSerializable
	{
		[SerializeField]
		public string name;
		[SerializeField]
		public string prefab;
		[SerializeField]
		public SpriteData sprite = new SpriteData();
		/// <summary>
		/// The room default applies only to new objects; DeSerialize sets an empty string when the
		/// key is missing.
		/// </summary>
		[SerializeField]
		public string roomName = "CrewQuater";

		#region IDataSerializable implementation

		/// <summary>
		/// No-op hook that subclasses override.
		/// </summary>
		public virtual void Initialize ()
		{
		}

		public virtual Dictionary<string, object> Serialize ()
		{
			var res = new Dictionary<string, object> ();
			res.Add ("name", name);
			res.Add ("sprite", sprite.Serialize());
			res.Add ("roomName", roomName);
			res.Add ("prefab", prefab);
			return res;
		}

		public virtual void DeSerialize (Dictionary<string, object> dic)
		{
			// Missing string keys become empty strings; the sprite is filled in place rather than
			// replaced.
			name = ParseUtils.Parse<string> ("name", dic, string.Empty);
			var dicSprite =  ParseUtils.Parse<Dictionary<string, object>> ("sprite", dic, new Dictionary<string, object>());
			sprite.DeSerialize (dicSprite);
			roomName = ParseUtils.Parse<string> ("roomName", dic, string.Empty);
			prefab = ParseUtils.Parse<string> ("prefab", dic, string.Empty);
		}

		#endregion

	}
}
