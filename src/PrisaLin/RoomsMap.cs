/*
 * Lays out the ship rooms on a 29 by 19 grid and places crew on it. The constructor registers
 * handlers, fills one placeholder offset per room type, and creates the grid plus a RoomMediator
 * and empty point lists for each type. It then hands the grid to the scene's RoomsParent. Each
 * SetRoom loads a room's JSON layout, rebuilds that type's spawn and work-target cells, sets each
 * element's cell passability, and redraws and positions the room. New crew members start on a
 * stored spawn point, and work targets come from the same kind of per-room lists.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;
using Zenject;

namespace PrisaLin
{
    public class RoomsMap : IRoomsMap
    {
		public const int INVALID_POINT = -1;
		private const int MAP_WIDTH = 29;
		private const int MAP_HEIGHT = 19;
		private const int CELL_WIDTH = 22;
		private const int CELL_HEIGHT = 22;
		private const int CELL_COUNT = 10;

		private readonly IUpgadesOwner _upgradesOwner;
        private readonly IShip _ship;
        private readonly IPlayerData _playerData;
		private readonly RoomsParent _roomsParent;
		private readonly ICoroutine _coroutine;
		private readonly DiContainer _container;
        private readonly ITalkerTextsManager _talkerTextMngr;

        /// <summary>
        /// These names must match the _placeHolders keys in Awake, because SetRoom checks _rooms
        /// but then reads _placeHolders for the same type.
        /// </summary>
        private string[] typesRoom = new string[]
        {
            "BigWorkRoom",
            "BigBridge",
            "BigCrewQuater",
            "BigTeleport",
            "BigEngineRoom",
            "BigPlayRoom"
        };


        private readonly Dictionary<string, Vector2> _placeHolders = new Dictionary<string, Vector2> ();
        private readonly Dictionary<string, IRoomMediator> _rooms = new Dictionary<string, IRoomMediator> ();
		private readonly Dictionary<int, CrewMember> _crews = new Dictionary<int, CrewMember>();
		private readonly Dictionary<string, List<int>> _workTargets = new Dictionary<string, List<int>> ();
		private readonly Dictionary<string, List<int>> _spawnPoints = new Dictionary<string, List<int>>();


        readonly Dictionary<string, List<int>> _passablePoints = new Dictionary<string, List<int>> ();
		private IMap<ICrewMediator> _map;
		private readonly ICrewMembersOwner _crewMembersOwner;

        public RoomsMap (ICrewMembersOwner crewMembersOwner, ICoroutine coroutine, IUpgadesOwner upgradesOwner, IShip ship, IPlayerData playerData, DiContainer container, ITalkerTextsManager talkerTextMngr)
        {
            // A RoomsParent must exist in the scene, because Start uses its transform.
            _roomsParent = UnityEngine.Object.FindObjectOfType<RoomsParent>();
            _coroutine = coroutine;
            _upgradesOwner = upgradesOwner;
            _ship = ship;
            _playerData = playerData;
			_container = container;
            _talkerTextMngr = talkerTextMngr;

            _upgradesOwner.SetRoom += OnSetRoom;
            _ship.AfterShipLoaded += OnAfterShipLoaded;
            crewMembersOwner.CrewMemberRemoved += OnCrewMemberRemoved;
            crewMembersOwner.CrewMemberCreated += OnCrewMemberCreated;

            Awake();
            Start();

            // _map is created only in Start, so it is handed over after the Awake and Start calls
            // above.
            _roomsParent._map = _map;
        }

        public void SetRoom(RoomData roomData)
        {
            RoomMediator _room;
            
            if (_rooms.ContainsKey(roomData.type))
            {
				// The type's previous points are cleared so that a changed room layout replaces
				// them instead of adding to them.
				_workTargets[roomData.type].Clear();
				_spawnPoints[roomData.type].Clear();
                _passablePoints[roomData.type].Clear();

                var newData = new RoomMapData();

                // The room's layout is a JSON TextAsset under Resources, named by roomData.name.
                var resource = (TextAsset)Resources.Load(roomData.name);
                var result = MiniJSON.jsonDecode(resource.text) as Dictionary<String, System.Object>;

                newData.DeSerialize(result);
                Vector2 pos = _placeHolders[roomData.type];

                foreach (RoomElementData element in newData.roomElements)
                {
					// The placeholder's x gives the row offset and its y the column offset, and
					// each 40 units of element position make one cell; the int cast comes before
					// the integer division. For example, BigBridge at (-10, 0) with an element at
					// (80, 120) gives row 10 + 3 = 13, column 0 + 2 = 2, and index 13 + 2 * 29 =
					// 71.
					int row = Mathf.Abs((int)pos.x) + (int)element.position.y / 40;
					int column = Mathf.Abs((int)pos.y) + (int)element.position.x / 40;
					// The element's map cell, indexed as the map's SetPassability(row, column) does.
					element.Index = row + column * MAP_WIDTH;

					// An element can be both a spawn point and a work target.
					if((element.propertiesFlags & GridObjectPropertyExt.CrewMember) != 0)
					{
						_spawnPoints[roomData.type].Add(element.Index);
					}

					if((element.propertiesFlags & GridObjectPropertyExt.PassableWorkPlace) != 0)
					{
						_workTargets[roomData.type].Add(element.Index);
					}
					
					TypeOfTile type = TypeOfTile.empty;
					_map.SetPassability(row, column, type);
                }

				_room = _rooms[roomData.type] as RoomMediator;
				_room.UpdateRoom(newData, SpritesCache.Instance.roomsAtlasForTest);
				_room.SetName(roomData.type);

                // The depth z is the placeholder sum divided by 10, so (-10, -10) gives -2 and
                // each room gets its own depth.
                Vector3 isoPos = HelpersUtils.TwoDToIso(pos);
                isoPos.z = (pos.x + pos.y) / 10f;
                _room.SetPosition(isoPos);    
				
            }
            else
            {
                Debug.Log("not found " + roomData.type);
            }
        }

        void Awake()
        {
			_placeHolders.Add("BigWorkRoom", new Vector2 (0f, 0f));
			_placeHolders.Add("BigBridge", new Vector2 (-10f, 0f));
			_placeHolders.Add("BigCrewQuater", new Vector2 (-20f, 0f));
			_placeHolders.Add("BigTeleport", new Vector2 (0f, -10f));
			_placeHolders.Add("BigEngineRoom", new Vector2 (-10f, -10f));
			_placeHolders.Add("BigPlayRoom", new Vector2 (-20f, -10f));
        }

        public void RemoveMember(string name)
        {
            Debug.LogError("//TODO remove");
        }

        public void RemoveCrewMember(CrewMemberData member)
        {
        }
			
		public int GetRandomFreePoint()
		{
			// The int overload excludes the upper bound, so indices run from 0 to 550.
			int idx = UnityEngine.Random.Range(0, 551);
			return idx;
		}

		public int GetWorkTarget()
		{
			// Picks from the first room in dictionary enumeration that has targets, not from all
			// rooms. If no room has targets, it falls back to a random index.
			foreach (var room in _workTargets)
			{
				if (room.Value.Count > 0) 
				{
					int i = UnityEngine.Random.Range(0, room.Value.Count);
					return room.Value[i];
				}
			}

			return GetRandomFreePoint();
		}
			
        void OnSetRoom(object sender, EventArgsGeneric<RoomData> e)
        {
            SetRoom(e.SomeObject);
        }

        void OnAfterShipLoaded(object sender, EventArgsGeneric<ShipData> e)
        {
            var data = e.SomeObject;
            // The ship's rooms offset sets the parent's x and y; z is fixed at -20.
            _roomsParent.transform.localPosition = new Vector3(data.roomsOffset.x, data.roomsOffset.y, -20f);
        }
			
		void OnCrewMemberRemoved (object sender, EventArgsGeneric<ICrewMember> e)
		{
			
		}

        void OnCrewMemberCreated(object sender, EventArgsGeneric<ICrewMember> e)
        {
			var _moveSpeed = 1;
			CrewMediator crewMediator = new CrewMediator(_map, _coroutine, _moveSpeed, _talkerTextMngr);
			int point = 0;

			// Uses the same first-room choice as GetWorkTarget; with no spawn points, the crew
			// member starts at index 0.
			foreach (var room in _spawnPoints)
			{
				if (room.Value.Count > 0) 
				{
					int i = UnityEngine.Random.Range(0, room.Value.Count);
					point = room.Value[i];
					break;
				}
			}

			crewMediator.CreateCrewVisual(e.SomeObject.Prefab, _roomsParent.transform, point);
			// Add throws on a duplicate ID, and the cast requires the created member to be a
			// CrewMember.
			_crews.Add(e.SomeObject.ID, (CrewMember)e.SomeObject);
			e.SomeObject.Initialize(crewMediator);
        }

        void Start()
        {
				_map = new Map<ICrewMediator>();
				_map.Initialize(CELL_WIDTH, CELL_WIDTH, MAP_WIDTH, MAP_HEIGHT, Vector2.zero, 0f, 0f);
				
				foreach(string type in typesRoom)
				{
					var room = new RoomMediator();
					room.CreateRoom(_roomsParent.transform);
					_rooms.Add(type, room);
					_workTargets.Add(type, new List<int>());
					_passablePoints.Add(type, new List<int>());
					_spawnPoints.Add(type, new List<int>());
				}
        }
    }
}
