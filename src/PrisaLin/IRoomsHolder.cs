/*
 * Holds a ship's rooms: it adds, moves, removes and lists Room objects and places grid objects
 * into rooms by name. It reacts to ZoomLevel changes and builds doors. Save and Load exchange
 * rooms with ShipData, and Load also reads IPlayerData.
 */
using System.Collections.ObjectModel;
using UnityEngine;

namespace PrisaLin
{
    public interface IRoomsHolder
    {
        void MoveRoom(Room room, Vector3 position);

        void RemoveRoom(Room room);

        void Save(ShipData shipData,IConfigs configs);

		void Load(ShipData shipData, IPlayerData playerData);

        void VisualstateChanged(ZoomLevel visState);

        GameObject GetRoomPrefab(string roomName);

        Room AddNewRoom(string roomName, Vector3 position);

        /// <summary>
        /// Takes the same room name as AddNewRoom, so callers can check before adding.
        /// </summary>
        bool IsPossibleAdd(string roomName);

        /// <summary>
        /// withInstantiate selects between adding an existing grid object and instantiating one,
        /// and the added IGridObject is returned.
        /// </summary>
        IGridObject AddGridObjectToRoom(IWindowsManager popupsManager, IGridObject go, string roomName, bool withInstantiate);

        void AppearInTeleport(IGridObject go);

        void Clear();

		ReadOnlyCollection<Room> GetRooms();

        #region New methods
        void FindPlace(IGridObject go, Room room);

        void RemoveGridObjectFromRoom(IGridObject go, string name, bool withDestroy);

        void ChangeRoom(RoomData roomData);
        #endregion

        void MakeDoors();

    }
}
