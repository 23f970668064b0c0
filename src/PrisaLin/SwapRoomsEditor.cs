/*
 * Two-click room swap tool. The first click on a non-corridor room selects it and highlights it
 * yellow. A click on a different room exchanges the two positions through moveRoomAction and then
 * runs postAction. A click on the same room just deselects it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace PrisaLin
{
    public class SwapRoomsEditor : BaseEditor
    {
        public Action postAction;
        public Action<Room, Vector3> moveRoomAction;
        Room _selectedRoom;

        /// <summary>
        /// Clears the selection highlight first so that a disabled editor leaves no yellow room
        /// behind.
        /// </summary>
        protected override void OnDisable()
        {
            if (_selectedRoom)
            {
                _selectedRoom.Highlight(Color.white);
                _selectedRoom = null;
            }
            base.OnDisable();
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                var room = UnityUtils.RayCastObject<Room>();
                if (room && !room.IsCorridor())
                {
                    if (!_selectedRoom)
                    {
                        _selectedRoom = room;
                        _selectedRoom.Highlight(Color.yellow);
                    }
                    else if (_selectedRoom)
                    {
                        if (room != _selectedRoom)
                        {
                            // Both positions are read before either move, so the second call still
                            // gets the first room's original spot.
                            var from = _selectedRoom.transform.position;
                            var to = room.transform.position;
                            moveRoomAction(_selectedRoom, to);
                            moveRoomAction(room, from);
                            room.Highlight(Color.white);
                            postAction();
                        }
                        _selectedRoom.Highlight(Color.white);
                        _selectedRoom = null;
                    }
                }
            }
        }
    }
}
