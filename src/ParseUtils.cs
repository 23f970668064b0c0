/*
 * Reads typed values out of a string-keyed object dictionary and falls back to a default when the
 * key is missing. Parse tries a direct cast and, when that fails, widens an int, uint, long or
 * double to the requested number type. ParseEnum and ParseList build on the same lookup.
 * ParseSerializeArray and SerializeArray convert lists of IDataSerializable objects to and from
 * object arrays of dictionaries.
 */
using System;
using System.Collections.Generic;

public class ParseUtils
{
    public static T Parse<T>(string key, Dictionary<string, object> dic, T defaultValue)
    {
        if (!dic.ContainsKey(key))
        {
            return defaultValue;
        }

        // Unboxing needs the exact stored type, so (float) on a boxed int throws and lands in the
        // catch.
        try
        {
            return (T)dic[key];
        }
        catch
        {
            // Example: a stored int 5 requested as float becomes 5f here; requested as long, ret
            // stays a boxed int and the cast below throws InvalidCastException.
            if (dic[key] is int)
            {
                var inttype = (int)dic[key];
                object ret = inttype;
                if (typeof(T) == typeof(uint))
                {
                    ret = (uint)inttype;
                }
                if (typeof(T) == typeof(float))
                {
                    ret = (float)inttype;
                }
                if (typeof(T) == typeof(double))
                {
                    ret = (double)inttype;
                }

                return (T)ret;
            }

            if (dic[key] is uint)
            {
                var uinttype = (uint)dic[key];
                object ret = uinttype;
                if (typeof(T) == typeof(double))
                {
                    ret = (double)uinttype;
                }

                return (T)ret;

            }

            if (dic[key] is long)
            {
                var longtype = (long)dic[key];
                object ret = longtype;
                if (typeof(T) == typeof(double))
                {
                    ret = (double)longtype;
                }

                return (T)ret;
            }


            // A stored double always becomes a float here, which suits T float; a double requested
            // as double has already returned from the direct cast.
            if (dic[key] is double)
            {
                var dtype = (double)dic[key];
                object ret = (float)dtype;
                return (T)ret;
            }
        }

        // Reached when the stored type matches none of the branches; this cast repeats the one
        // that failed and throws again.
        return (T)dic[key];
    }

    public static T ParseEnum<T>(string key, Dictionary<string, object> dic, T defaultValue)
    {
        if (!dic.ContainsKey(key))
        {
            return defaultValue;
        }

        // The value is read as a string, so a stored value of another type makes Parse throw.
        string ret = Parse(key, dic, string.Empty);
        if (!string.IsNullOrEmpty(ret))
        {
            // Enum.Parse matches names case-sensitively and also accepts numeric text; an unknown
            // name throws ArgumentException.
            var val = (T)Enum.Parse(typeof(T), ret);
            return val;
        }

        return defaultValue;
    }




    public static List<T> ParseList<T>(string key, Dictionary<string, object> dic, List<T> defaultValue)
    {
        if (!dic.ContainsKey(key))
        {
            return defaultValue;
        }

        // Both List<object> and object[] are accepted, the latter being what SerializeArray
        // writes; any other stored type returns the default list.
        var result = dic[key] as List<object>;
        if (result == null)
        {
            if (dic[key] is object[])
            {
                result = new List<object>();
                result.AddRange(dic[key] as object[]);
            }
            else
            {
                return defaultValue;
            }

        }

        var list = new List<T>();
        foreach (var obj in result)
        {
            try
            {
                var item = (T)obj;
                list.Add(item);
            }
            catch
            {
                // Only double and float get a conversion fallback, e.g. for T float an int 1
                // becomes 1f and a double 2.5 becomes 2.5f; for any other T, elements that fail
                // the cast are left out.
                if (typeof(T) == typeof(double))
                {
                    object ret = (double)Convert.ChangeType(obj, typeof(double));
                    list.Add((T)ret);
                }

                if (typeof(T) == typeof(float))
                {
                    object ret = (float)Convert.ChangeType(obj, typeof(float));
                    list.Add((T)ret);

                }


            }
        }

        return list;
    }

    internal static List<T> ParseSerializeArray<T>(string key, Dictionary<string, object> dic) where T : IDataSerializable, new()
    {
        var list = ParseList(key, dic, new List<object>());
        var arrData = new List<T>();
        for (int i = 0; i < list.Count; i++)
        {
            // For a class T, default(T) is null, so a new instance is made; for a struct T the
            // default value is used as it is.
            var cell = default(T) == null ? new T() : default(T);
            // Each element must be a Dictionary<string, object>; anything else throws
            // InvalidCastException.
            cell.DeSerialize((Dictionary<string, object>)list[i]);
            arrData.Add(cell);
        }
        return arrData;
    }

    internal static void SerializeArray<T>(string key, Dictionary<string, object> dic, List<T> arrData) where T : IDataSerializable
    {
        var list = new List<object>();
        for (int i = 0; i < arrData.Count; i++)
        {
            list.Add(arrData[i].Serialize());
        }
        // Stored as object[], which ParseList accepts back; Add throws if the key is already
        // present.
        dic.Add(key, list.ToArray());
    }

}
