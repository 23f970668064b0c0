/*
 * Lays out a ship: a figure name, room types, their positions, wall masks and a rooms offset, all
 * round-tripping through a string-keyed dictionary. Positions go through ParseUtils' array helpers
 * as nested PositionData dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
	[Serializable]
	public class ShipData : IDataSerializable
	{

		public string name;

		[SerializeField]
		public string figure = string.Empty;

		[SerializeField]
		public List<string> roomTypes = new List<string> ();

		[SerializeField]
		public List<PositionData> positions = new List<PositionData> ();

		[SerializeField]
		public List<string> wallMasks = new List<string> ();

		[SerializeField]
		public Vector2 roomsOffset = Vector2.zero;

		/// <summary>
		/// Shallow copy: the clone shares the roomTypes, positions and wallMasks lists, so changing
		/// an element affects both, while roomsOffset, a struct, is copied.
		/// </summary>
		public ShipData GetClone()
		{
			return (ShipData)MemberwiseClone();
		}

		public void Initialize ()
		{

		}

		public Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object> ();

			dic.Add ("name", name);
			dic.Add("figure", figure);
			// Written under "rooms"; read from "rooms", or from "roomTypes" when "rooms" is absent.
			dic.Add ("rooms", roomTypes.ToArray());

			// The offset is written as a two-element double array.
			double[] arr = { roomsOffset.x, roomsOffset.y};
			dic.Add("roomsOffset", arr);

			ParseUtils.SerializeArray ("positions", dic, positions);
			dic.Add ("wallMasks", wallMasks.ToArray());
            return dic;
		}

		public void DeSerialize (Dictionary<string, object> dic)
		{
			name = ParseUtils.Parse ("name", dic, string.Empty);
			figure = ParseUtils.Parse ("figure", dic, string.Empty);
			roomTypes = ParseUtils.ParseList ("rooms", dic, ParseUtils.ParseList ("roomTypes", dic, new List<string>()));
			positions = ParseUtils.ParseSerializeArray<PositionData> ("positions", dic);
			wallMasks = ParseUtils.ParseList ("wallMasks", dic, new List<string>());

			// The default is the current offset, so a missing key leaves it unchanged; a stored
			// list must hold at least two entries or the indexing throws.
			List<double> list = ParseUtils.ParseList("roomsOffset", dic, new List<double>(){roomsOffset.x, roomsOffset.y });
			roomsOffset.x = (float)list [0];
			roomsOffset.y = (float)list [1];
		}

	}
}
