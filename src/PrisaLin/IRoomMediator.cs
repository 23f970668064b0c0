/*
 * Room mediator that creates the room under a parent, updates it from map data and an atlas, and
 * sets its position and name.
 */
using UnityEngine;

namespace PrisaLin
{
   public interface IRoomMediator 
    {
		void CreateRoom(Transform parent);

        void UpdateRoom(RoomMapData data, IGXAtlas atlas);

		void SetPosition(Vector3 pos);

        void SetName(string type);
    }
}
