/*
 * Pair ties a placeholder key to a list of localization keys, and TextKeysData holds several pairs
 * and rewrites a string by putting localized text in place of each placeholder. Both classes turn
 * their fields into a string-keyed dictionary and read them back through ParseUtils, using the
 * same "Key", "Value" and "textKeys" names both ways.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Pair : IDataSerializable
{
	[SerializeField]
	public string Key = string.Empty;
	[SerializeField]
	public List<string> Value = new List<string>();

	
	public virtual void Initialize()
	{
	}

	public virtual Dictionary<string, object> Serialize()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("Key", this.Key);
		// The list is stored as an array.
		dictionary.Add("Value", this.Value.ToArray());
		return dictionary;
	}

	
	public virtual void DeSerialize(Dictionary<string, object> dic)
	{
		this.Key = ParseUtils.Parse<string>("Key", dic, string.Empty);
		this.Value = ParseUtils.ParseList<string>("Value", dic, new List<string>());
	}
}
[Serializable]
public class TextKeysData : IDataSerializable
{
	[SerializeField]
	public List<Pair> textKeys = new List<Pair>();

	/// <summary>
	/// Pairs are applied in list order, so a later key can also match text put in by an earlier
	/// pair. For example, Key "{k}" with Values ["a","b"] turns "x {k}" into "x " + localized a + "
	/// " + localized b, and an empty Value list removes the key.
	/// </summary>
	internal string GetText(string result)
	{
		for (int i = 0; i < this.textKeys.Count; i++)
		{
			Pair pair = this.textKeys[i];
			string text = string.Empty;
			for (int j = 0; j < pair.Value.Count; j++)
			{
				text += Localization.GetString(pair.Value[j]);
				// The space goes only between words, never after the last one.
				if (j < pair.Value.Count - 1)
				{
					text += " ";
				}
			}
			result = result.Replace(pair.Key, text);
		}
		return result;
	}

	public virtual void Initialize()
	{
	}

	public virtual Dictionary<string, object> Serialize()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		ParseUtils.SerializeArray<Pair>("textKeys", dictionary, this.textKeys);
		return dictionary;
	}

	public virtual void DeSerialize(Dictionary<string, object> dic)
	{
		this.textKeys = ParseUtils.ParseSerializeArray<Pair>("textKeys", dic);
	}
}
