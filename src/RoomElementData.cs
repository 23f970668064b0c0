/*
 * One placed element of a room map, holding its sprite name, size, flags, flips and hot spot,
 * converted to and from a string-keyed dictionary. Serialize writes only the x and y of position
 * and hotSpot, as two-number arrays, and writes the flags as an int. Index and gameVisPosition are
 * not written.
 */
using System.Collections.Generic;
using UnityEngine;
using PrisaLin;

public class RoomElementData : IDataSerializable
{
    public Vector3 position;
    public string name;
    public int Width { get { return width; } }
    public int Height { get { return height; } }
    public int Index { get; set; }
    public GridObjectPropertyExt propertiesFlags;
    public bool flipX;
    public bool flipY;
    public int width;
    public int height;
    public Vector3 gameVisPosition;
    public Vector2 hotSpot = Vector2.zero;

    public void Initialize()
    {

    }

    public Dictionary<string, object> Serialize()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("position", new double[] { position.x, position.y });
        dic.Add("name", name);
        dic.Add("width", width);
        dic.Add("height", height);
        dic.Add("properties", (int)propertiesFlags);
        dic.Add("flipX", flipX);
        dic.Add("flipY", flipY);
        dic.Add("hotSpot", new double[] { hotSpot.x, hotSpot.y });

        return dic;
    }

    public void DeSerialize(Dictionary<string, object> dic)
    {
        // The {0, 0} fallback supplies two entries for the indexed reads below. position.z is
        // never read from the dictionary, so it keeps its current value.
        List<double> pos = ParseUtils.ParseList<double>("position", dic, new List<double> { 0, 0 });
        position.x = (float)pos[0];
        position.y = (float)pos[1];
        name = ParseUtils.Parse<string>("name", dic, string.Empty);
        width = ParseUtils.Parse<int>("width", dic, 0);
        height = ParseUtils.Parse<int>("height", dic, 0);
        // The flags round-trip through their int value, matching the cast in Serialize.
        propertiesFlags = (GridObjectPropertyExt)ParseUtils.Parse<int>("properties", dic, 0);
        flipX = ParseUtils.Parse<bool>("flipX", dic, false);
        flipY = ParseUtils.Parse<bool>("flipY", dic, false);
        List<double> hotSpotPos = ParseUtils.ParseList<double>("hotSpot", dic, new List<double> { 0, 0 });
        hotSpot.x = (float)hotSpotPos[0];
        hotSpot.y = (float)hotSpotPos[1];
    }
}
