/*
 * Room placement rule: a new room is accepted only if every existing room's CanBeNear accepts it,
 * and an empty list always accepts.
 */
using UnityEngine;
using System.Collections.Generic;

using PrisaLin;


namespace PrisaLin
{
    public class RoomPolicy : MonoBehaviour
    {
        public bool CanBeAdded(Room newModule, List<Room> rooms)
        {
            if (rooms.Count == 0) { return true; }
            foreach (Room room in rooms)
            {
                if (!room.CanBeNear(newModule)) { return false; }
            }
            return true;
        }
    }
}
