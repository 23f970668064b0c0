/*
 * Room layout made of grid dimensions, cell size and the list of placed RoomElementData, converted
 * to and from a dictionary. ParseUtils serializes each element in the list, and typeOfRoom is
 * neither written nor read here.
 */
using System.Collections.Generic;
using UnityEngine;
using PrisaLin;

public class RoomMapData : IDataSerializable
{
    public TypeOfRoom typeOfRoom;
    public int dimensionX = DIMENSION;
    public int dimensionY = DIMENSION;
    public int cellWidth = 45;
    public int cellHeight = 45;
    public const int DIMENSION = 9;
    public List<RoomElementData> roomElements = new List<RoomElementData>();


    public void DeSerialize(Dictionary<string, object> dic)
    {
        // The dimensions pass DIMENSION (9) as the default argument, and the cell sizes pass their
        // current values, which are 45 unless changed.
        dimensionX = ParseUtils.Parse<int>("dimensionX", dic, DIMENSION);
        dimensionY = ParseUtils.Parse<int>("dimensionY", dic, DIMENSION);
        cellWidth = ParseUtils.Parse<int>("cellWidth", dic, cellWidth);
        cellHeight = ParseUtils.Parse<int>("cellHeight", dic, cellHeight);
        // Assigning here replaces the list, so elements added before DeSerialize are dropped.
        roomElements = ParseUtils.ParseSerializeArray<RoomElementData>("roomElements", dic);
    }

    public void Initialize()
    {

    }

    public Dictionary<string, object> Serialize()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("dimensionX", dimensionX);
        dic.Add("dimensionY", dimensionY);
        dic.Add("cellWidth", cellWidth);
        dic.Add("cellHeight", cellHeight);
        ParseUtils.SerializeArray("roomElements", dic, roomElements);
        return dic;
    }
}
