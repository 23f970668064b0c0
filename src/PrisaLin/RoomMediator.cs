/*
 * Holds one room's RoomVisual on a child object of a given parent and forwards naming, positioning
 * and layout updates to it.
 */
using Common;
using UnityEngine;

namespace PrisaLin
{
	public class RoomMediator : IRoomMediator
	{
		private IRoomVisual _roomVisual;

		public RoomMediator()
		{

		}

		public void SetName(string type)
		{
			_roomVisual.SetName(type);
		}

		/// <summary>
		/// Must run before the other methods, which use the visual it creates. The new object takes
		/// the parent's layer, with unit scale at the origin.
		/// </summary>
		public void CreateRoom(Transform parent)
		{
			var gRoom = new GameObject("ROOM_");
			gRoom.layer = parent.gameObject.layer;
			gRoom.transform.parent = parent;
			gRoom.transform.localScale = Vector3.one;
			gRoom.transform.localPosition = Vector3.zero;
			_roomVisual = gRoom.AddComponent<RoomVisual>();
		}


		public void SetPosition(Vector3 pos)
		{
			_roomVisual.SetPosition(pos);
		}

		public void UpdateRoom(RoomMapData data, IGXAtlas atlas)
		{
			_roomVisual.CreateRoom(data, atlas);
		}
	}
}
