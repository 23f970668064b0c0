/*
 * Keeps up to ten crash messages in a shared static dictionary, one per type, and joins their
 * texts on request.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public static class CrashHandler
{
	static Dictionary<string, string> messages = new Dictionary<string, string> ();
	const int MAX_ITEMS = 10;

	public static void Clear()
	{
		messages.Clear ();
	}

	public static void AddMessage(string type, string message)
	{
		if (messages.Count < MAX_ITEMS) 
		{
			// Only the first message per type is kept; later ones are dropped.
			if(!messages.ContainsKey(type))
				messages.Add (type, message);
		}
	}

	public static string GetMessages()
	{
		StringBuilder builder = new StringBuilder ();
		foreach (KeyValuePair<string, string> item in messages) 
		{
			builder.Append(item.Value);
		}

		return builder.ToString ();
	}
}
