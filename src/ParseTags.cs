// ParseTags<T>: finds inline tags such as "<icon=coin;s=120>" in a text (missing project type).
using System;
using System.Collections.Generic;
using System.Text;

public static class ParseTags<T> where T : IBaseTag, new()
{
    /// <summary>
    /// Finds every "&lt;tag=value&gt;" whose name is T's Tag (case ignored). In result each one is
    /// replaced by a single space, the placeholder glyph whose quad TextExt swaps for the icon, and
    /// the tag's Index is that space's position: "a<icon=coin>b" gives "a b" and Index 1.
    /// </summary>
    public static List<T> Parse(string txt, out string result)
    {
        var tags = new List<T>();
        if (string.IsNullOrEmpty(txt))
        {
            result = txt ?? string.Empty;
            return tags;
        }
        string open = "<" + new T().Tag + "=";
        var text = new StringBuilder();
        int pos = 0;
        while (true)
        {
            int start = txt.IndexOf(open, pos, StringComparison.OrdinalIgnoreCase);
            int end = start < 0 ? -1 : txt.IndexOf('>', start + open.Length);
            if (end < 0)
            {
                break;
            }
            text.Append(txt, pos, start - pos);
            var tag = new T();
            tag.Index = text.Length;
            tag.Data = txt.Substring(start, end - start + 1);
            tag.Value = txt.Substring(start + open.Length, end - start - open.Length);
            tags.Add(tag);
            text.Append(' ');
            pos = end + 1;
        }
        text.Append(txt, pos, txt.Length - pos);
        result = text.ToString();
        return tags;
    }
}
