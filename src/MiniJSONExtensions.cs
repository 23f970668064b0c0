/*
 * Extension wrappers over MiniJSON that encode dictionaries to JSON text and decode JSON text to a
 * list or dictionary.
 */
using System.Collections.Generic;

public static class MiniJsonExtensions {
    public static string toJson(this Dictionary<string,object> obj) {
        return MiniJSON.jsonEncode(obj);
    }

    public static string toJson(this Dictionary<string, string> obj) {
        return MiniJSON.jsonEncode(obj);
    }

    /// <summary>
    /// Yields null when the decoded root is not a list; the dictionary variant below does the same
    /// for non-dictionaries.
    /// </summary>
    public static List<object> arrayListFromJson(this string json) {
        return MiniJSON.jsonDecode(json) as List<object>;
    }

    public static Dictionary<string,object> hashtableFromJson(this string json) {
        return MiniJSON.jsonDecode(json) as Dictionary<string, object>;
    }

}
