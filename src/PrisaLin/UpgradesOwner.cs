/*
 * Keeps the ship upgrade state in step with player data. When the player changes or the ship
 * finishes loading, it re-reads the ship level and announces every room marked Current through
 * SetRoom. Ship selection hides the crew, loads the named ship and shows the crew again once
 * loading finishes. CheckAvaibleShips unlocks the ships and rooms whose required level the
 * investment improvement has reached, raises an event for each one and forces a save when anything
 * changed.
 */
using System;
using Zenject;

namespace PrisaLin {
  public class UpgradesOwner : IUpgadesOwner
    {
        public event System.EventHandler<EventArgsGeneric<RoomData>> AvaibleNewRoom;
        public event System.EventHandler<EventArgsGeneric<ShipInfo>> AvaibleNewShip;
        public event EventHandler<EventArgsGeneric<RoomData>> SetRoom;

        public Func<IPlayerData> getPlayerData;

        private UpgradeData _currentUpgrade;

        private IConfigs _configs;

        private IPlayerData _playerData;

        private ICrewMembersVisible _crewMembersVisible;

        private IShip _ship;
        private IPlayerEventsListener _playerEventsListener;
        private ISaveManager _saveManager;


        [Inject]
        public UpgradesOwner(IConfigs configs, IPlayerData playerData, ICrewMembersVisible crewVisible,
                             IPlayerEventsListener playerEventsListener, IShip ship, ISaveManager saveManager) {
            _configs = configs;
            _playerData = playerData;
            _crewMembersVisible = crewVisible;
            _ship = ship;
            _playerEventsListener = playerEventsListener;
            // Load runs both after a ship finishes loading and whenever the player changes, so the
            // room announcements repeat each time.
            _ship.AfterShipLoaded += OnAfterShipLoad;
            _playerData.PlayerChanged += OnPlayerChanged;
            _saveManager = saveManager;
            _saveManager.BeforeSaving += OnBeforeSaving;
        }

        private void OnPlayerChanged(object sender, EventArgs e) {
            Load(_playerData);
        }

        private void OnAfterShipLoad(object sender, EventArgs e) {
            Load(_playerData);
        }

        private void OnBeforeSaving(object sender, EventArgs e) {
            Save(_playerData);
        }

        public void OnSelectShip(string name)
        {
            _crewMembersVisible.HideAllMembers();

            // The crew stays hidden until the ship load callback fires.
            _ship.Load(getShipFunction(name), () => {
                _crewMembersVisible.ShowAllMembers();
            });
        }

        public void OnSetRoom(RoomData data) {

            var handler = SetRoom;
            if (handler != null) {
                handler(this, new EventArgsGeneric<RoomData>(data));
            }
        }

        public ShipData getShipFunction(string name)
        {
            return _configs.GetShipByName(name);
        }

        public RoomData getUpgradedRoomFunction(string name)
        {
            return _configs.FindRoom(name);
        }

        UpgradeData GetUpgradeData(int level)
        {
            // The price grows with the fourth power of the level: level 3 with coefficient 2 costs
            // 81 * 2 = 162 soft currency, and level 0 costs nothing.
            UpgradeData upgrade = new UpgradeData{Level = level,price = {softCurrency = UnityEngine.Mathf.Pow(level, 4f) * _configs.ShipUpgradeCoeff }};
            return upgrade;
        }

        public void Load(IPlayerData playerData)
        {
            if(playerData == null)
            {
                return;
            }

            // The first entry of ProcessImprovements is taken as the ship level, and SetLevel
            // raises level_achieved again on every load.
            var value = playerData.ProcessImprovements[0];
            SetLevel(value);

            // A null room list is skipped, and unknown room names only log a warning.
            var roomsNames = playerData.GetRoomsByState(ItemState.Current);
            if (roomsNames != null) {
                foreach (var roomName in roomsNames) {
                    SelectRoomUpgrade(roomName);
                }
            }
        }

        private void Save(IPlayerData playerData) {
        }

        public void SetLevel(int level) {
            // The event fires even when the level is unchanged.
            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.level_achieved, level);
            _currentUpgrade = GetUpgradeData(level);
        }

        public void SelectShip(string name) {
            OnSelectShip(name);
        }

        public void SelectRoomUpgrade(string name)
        {
            var data = getUpgradedRoomFunction(name);
            if(data == null)
            {
                UnityEngine.Debug.LogWarning("no room upgrade " + name);
                return;
            }

            OnSetRoom(data);
        }

        public void CheckAvaibleShips(ShipInvestment invest) {
            var isNewUpgradesAvailable = false;
            foreach (var shipInfo in _configs.ShipsInfo) {
                // Ships with level 0 are never unlocked here; others unlock once the improvement
                // reaches their level, so improvement 5 unlocks levels 1 to 5 but not 6.
                if (shipInfo.level > 0 && shipInfo.level <= invest.improvement) {
                    // Only Locked ships change, so repeated calls do not add ships again or repeat
                    // events.
                    if (_playerData.GetShipStatus(shipInfo.name) == ItemState.Locked) {
                        isNewUpgradesAvailable = true;
                        _playerData.AddNewShip(shipInfo.name);
                        OnAvaibleNewShip(shipInfo);
                        UnityEngine.Debug.Log(shipInfo.level + " " + invest.improvement);
                    }
                }
            }

            foreach (var upgradedRoom in _configs.UpgradedRooms) {
                if (upgradedRoom.shipLevel <= invest.improvement) {
                    var roomObject = _playerData.GetRoomObject(upgradedRoom.type, upgradedRoom.name);
                    // Locked rooms become New rather than Current, so Load, which reads only
                    // Current rooms, does not announce them yet.
                    if (roomObject.objectState.state == ItemState.Locked) {
                        isNewUpgradesAvailable = true;
                        _playerData.SetRoomState(upgradedRoom, ItemState.New);
                        OnAvaibleNewRoom(upgradedRoom);
                    }
                }
            } 

            if (isNewUpgradesAvailable) {
                // The forced save happens only when something was unlocked.
                _saveManager.Save(true, false);
            }
        }

        protected virtual void OnAvaibleNewRoom(RoomData roomData) {
            // Copying the delegate to a local keeps the null check and the call on the same value.
            EventHandler<EventArgsGeneric<RoomData>> handler = AvaibleNewRoom;
            if (handler != null) {
                handler(this, new EventArgsGeneric<RoomData>(roomData));
            }
        }

        protected virtual void OnAvaibleNewShip(ShipInfo shipInfo) {
            EventHandler<EventArgsGeneric<ShipInfo>> handler = AvaibleNewShip;
            if (handler != null) {
                handler(this, new EventArgsGeneric<ShipInfo>(shipInfo));
            }
        }
    }
}
