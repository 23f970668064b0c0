// Stand-in for the global MiniJSON class: JSON text <-> Dictionary<string,object> / List<object> /
// string / bool / int / long / double / null. Parsing is handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
    // Returns null for null or invalid JSON.
    public static object jsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            using (var doc = JsonDocument.Parse(json))
            {
                return Decode(doc.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    public static string jsonEncode(object json)
    {
        var sb = new StringBuilder();
        Encode(json, sb);
        return sb.ToString();
    }

    static object Decode(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var dict = new Dictionary<string, object>();
                foreach (var p in e.EnumerateObject())
                {
                    dict[p.Name] = Decode(p.Value);
                }
                return dict;
            case JsonValueKind.Array:
                var list = new List<object>();
                foreach (var item in e.EnumerateArray())
                {
                    list.Add(Decode(item));
                }
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            case JsonValueKind.Number:
                // Whole numbers: int if in range, else long; fractions and exponents: double.
                string raw = e.GetRawText();
                int i;
                long l;
                if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0)
                {
                    if (e.TryGetInt32(out i))
                    {
                        return i;
                    }
                    if (e.TryGetInt64(out l))
                    {
                        return l;
                    }
                }
                return e.GetDouble();
            default:
                return null;
        }
    }

    static void Encode(object value, StringBuilder sb)
    {
        if (value == null)
        {
            sb.Append("null");
        }
        else if (value is string || value is char)
        {
            EncodeString(value.ToString(), sb);
        }
        else if (value is bool)
        {
            sb.Append((bool)value ? "true" : "false");
        }
        else if (value is float)
        {
            // Shortest round-trip form; integral values come out without ".0" (3.0 -> 3).
            sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
        }
        else if (value is double)
        {
            sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
        }
        else if ((value.GetType().IsPrimitive || value is decimal) && value is IConvertible)
        {
            sb.Append(((IConvertible)value).ToString(CultureInfo.InvariantCulture));
        }
        else if (value is IDictionary)
        {
            sb.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                if (!first)
                {
                    sb.Append(',');
                }
                first = false;
                EncodeString(entry.Key.ToString(), sb);
                sb.Append(':');
                Encode(entry.Value, sb);
            }
            sb.Append('}');
        }
        else if (value is IEnumerable)
        {
            sb.Append('[');
            bool first = true;
            foreach (object item in (IEnumerable)value)
            {
                if (!first)
                {
                    sb.Append(',');
                }
                first = false;
                Encode(item, sb);
            }
            sb.Append(']');
        }
        else
        {
            EncodeString(value.ToString(), sb);
        }
    }

    static void EncodeString(string s, StringBuilder sb)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ')
                    {
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        sb.Append(c);
                    }
                    break;
            }
        }
        sb.Append('"');
    }
}
