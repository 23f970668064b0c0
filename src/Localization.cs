// Localization: localized strings by key, read once from Resources "localization" (missing project type).
// The text asset is one JSON object of key -> text.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    private static Dictionary<string, object> _texts;

    /// <summary>
    /// Returns the text for key, or the key itself when it has no text.
    /// </summary>
    public static string GetString(string key)
    {
        if (_texts == null)
        {
            Load();
        }
        object value;
        if (key != null && _texts.TryGetValue(key, out value) && value != null)
        {
            return value.ToString();
        }
        return key;
    }

    private static void Load()
    {
        var asset = Resources.Load<TextAsset>("localization");
        var texts = asset != null ? MiniJSON.jsonDecode(asset.text) as Dictionary<string, object> : null;
        if (texts == null)
        {
            Debug.LogError("Localization: no text in Resources/localization");
            texts = new Dictionary<string, object>();
        }
        _texts = texts;
    }
}
