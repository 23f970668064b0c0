/*
 * Mouse-driven ship layout editor. Clicking a placed room picks it up and removes it from the
 * grid. The carried room then follows the grid cell under the cursor, highlighted yellow or red by
 * RoomPolicy, and a click on a valid cell places it through the injected delegates. The IMGUI
 * panel drawn in OnGUI offers eraser, keep-creating, save and load controls. It also sets hover,
 * which makes Update ignore clicks while a GUI control is held.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


namespace PrisaLin
{
    public class ShipEditor : BaseEditor
    {
        string _shipName = "spaceship_0";
        IShip _ship;
        /// <summary>
        /// The grid and ship delegates must be assigned before Update or the Save and Load buttons
        /// use them.
        /// </summary>
        public Func<string, Vector3, Room> addNewRoomToGridFunction;
        public Action<Room> removeFromGridAction;
        public Func<List<Room>> getRoomsFunction;
        public Func<string, ShipData> getShipFunction;
        public Action<ShipData> setShipFunction;
        public Action prepareAction;
        Vector3 _cursorPos = Vector3.zero;
        bool _keepCreating = false;
        Room _editingRoom;
        RoomPolicy _roomPolicy;
        /// <summary>
        /// Set in OnGUI, which runs after Update, so Update sees the value from the previous
        /// frame's GUI pass.
        /// </summary>
        bool hover;

        /// <summary>
        /// Overload alongside the base SetDependencies; the ship set here is what OnGUI passes to
        /// the panel.
        /// </summary>
        public void SetDependencies(IShip ship)
        {
            _ship = ship;
        }

        void Start()
        {
            _roomPolicy = gameObject.AddComponent<RoomPolicy>();
        }

        void Update()
        {
            if (hover) { return; }
            if (_editingRoom)
            {
                // Keeps the cursor's current height, and the highlight is only recomputed when the
                // snapped cell changes.
                var newVector = GridUtils.Instance.MousePosToGridPos(Input.mousePosition, _cursorPos.y);
                if (_cursorPos != newVector)
                {
                    _cursorPos = newVector;
                    _editingRoom.transform.position = _cursorPos;
                    _editingRoom.Highlight(_roomPolicy.CanBeAdded(_editingRoom, getRoomsFunction())
                        ? Color.yellow
                        : Color.red);
                }
                if (Input.GetMouseButtonDown(0))
                {
                    if (_roomPolicy.CanBeAdded(_editingRoom, getRoomsFunction()))
                    {
                        // The new room is built from the carried room's name and cell, so with
                        // _keepCreating on, the carried object stays and each further click places
                        // another copy.
                        var room = addNewRoomToGridFunction(_editingRoom.name, _cursorPos);
                        if (room != null)
                        {
                            room.Highlight(Color.white);
                        }
                        if (_editingRoom)
                        {
                            if (!_keepCreating)
                            {
                                // After DestroyImmediate, Unity's bool conversion treats
                                // _editingRoom as false, so the next frame goes back to pick-up
                                // mode.
                                DestroyImmediate(_editingRoom.gameObject);
                            }
                        }
                    }
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    var room = UnityUtils.RayCastObject<Room>();
                    if (room)
                    {
                        _editingRoom = room;
                        _editingRoom.Highlight(Color.yellow);
                        // Detaching from the parent and removing from the grid lets the room move
                        // freely without counting in placement checks.
                        _editingRoom.transform.parent = null;
                        removeFromGridAction(_editingRoom);
                    }
                }
            }
            // Middle click or Escape discards the carried object and clears the reference, leaving
            // pick-up mode.
            if (Input.GetMouseButtonDown(2) || Input.GetKeyUp(KeyCode.Escape))
            {
                if (_editingRoom != null)
                {
                    DestroyImmediate(_editingRoom.gameObject);
                }
                _editingRoom = null;
            }
        }

        public void OnGUI()
        {
            // GUIUtility.hotControl is nonzero while a GUI control is being pressed, which marks
            // the pointer as busy for Update.
            OnPrefabsGUI(Configs.Instance.rooms, _ship);
            hover = GUIUtility.hotControl != 0;
        }

        public void OnPrefabsGUI(List<string> rooms, IShip ship)
        {
            foreach (string room in rooms)
            {
                GUILayout.BeginHorizontal();
                if (GUILayout.Button(new GUIContent(room, "room")))
                {
                }
                GUILayout.EndHorizontal();
            }
            // Destroys only the object being carried; nothing is removed from the grid here.
            if (GUILayout.Button(new GUIContent("Eraser", "eraser")))
            {
                if (_editingRoom)
                {
                    DestroyImmediate(_editingRoom.gameObject);
                }
            }
            _keepCreating = GUILayout.Toggle(_keepCreating, new GUIContent("KeepCreating", "keep"));
            GUILayout.BeginHorizontal();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            _shipName = GUILayout.TextArea(_shipName);
            // Name and figure are both taken from the text field; the ship saves the data, then
            // the delegate stores it.
            if (GUILayout.Button(new GUIContent("Save", "Save")))
            {
                var data = new ShipData();
                data.name = _shipName;
                data.figure = _shipName;
                ship.Save(data);
                setShipFunction(data);
            }
            if (GUILayout.Button(new GUIContent("Load", "load")))
            {
                // A missing ship (null) leaves the current layout unchanged.
                var data = getShipFunction(_shipName);
                if (data != null)
                {
                    ship.Load(data, delegate ()
                    {
                    });
                }
            }
            GUILayout.EndHorizontal();
            if (GUILayout.Button(new GUIContent("Clear All", "clear")))
            {
            }
            if (GUILayout.Button(new GUIContent("Make Doors", "doors")))
            {
            }
        }
    }
}
