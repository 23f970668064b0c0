/*
 * Icon tag for rich text. Setting Value parses a semicolon-separated string whose first part
 * becomes the icon name and whose other parts set scale, rotation, flips and offsets. Tag always
 * returns "icon".
 */
using System;
using System.Globalization;
using UnityEngine;
using PrisaLin;

internal class TagIco : IBaseTag
{
    public int Index { get; set; }
    public string Data { get; set; }

    /// <summary>
    /// Holds only the icon name after parsing, not the whole string that was assigned.
    /// </summary>
    string _value = string.Empty;
    public string Value
    {
        get
        {
            return _value;
        }
        set
        {
            // The getter does not return what was assigned: "Star;s=50" reads back as "star".
            Parse(value);
        }
    }

    public string Tag
    {
        get { return "icon"; }
    }

    public float Rotate = 0;
    public bool FlipX = false;
    public bool FlipY = false;

    public float offsetX = 0;
    public float offsetY = 0;

    /// <summary>
    /// Scale in percent, with 100 as the default.
    /// </summary>
    public float Scale = 100f;

    /// <summary>
    /// Example: "Star;s=150;r=90;flip_x;offset_y=4" gives the value "star", Scale 150, Rotate 90,
    /// FlipX true and offsetY 4. Options match by substring anywhere in a part, and a value that
    /// fails to parse sets its field to 0. When options are present, flips reset first, but Scale,
    /// Rotate and the offsets keep their earlier values unless an option sets them again.
    /// </summary>
    void Parse(string txt)
    {
        var arr = txt.Trim().ToLower().Split(';');
        if (arr == null)
        {
            _value = txt;
            return;
        }
        // A bare name with no options leaves every option field as it was.
        if (arr.Length > 1)
        {
            FlipX = false;
            FlipY = false;
            for (int i = 1; i < arr.Length; i++)
            {
                if (arr[i].Contains("s="))
                    float.TryParse(arr[i].Replace("s=", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out Scale);
                if (arr[i].Contains("r="))
                    float.TryParse(arr[i].Replace("r=", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out Rotate);
                if (arr[i].Contains("flip_x"))
                    FlipX = true;
                if (arr[i].Contains("flip_y"))
                    FlipY = true;

                if (arr[i].Contains("offset_x"))
                {
                    float.TryParse(arr[i].Replace("offset_x=", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out offsetX);
                }

                if (arr[i].Contains("offset_y"))
                {
                    float.TryParse(arr[i].Replace("offset_y=", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out offsetY);
                }
            }
        }

        _value = arr[0];
    }
}
