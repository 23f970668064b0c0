/*
 * Pairs a room's saved ObjectState with its RoomData; both fields start null.
 */
using UnityEngine;


namespace PrisaLin
{
    public class RoomObject
    {
        public ObjectState objectState;
        public RoomData data;
    }
}
