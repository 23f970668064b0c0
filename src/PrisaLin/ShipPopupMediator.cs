/*
 * Controls the ship and room shop popup. It takes the cached view and binds the view's button keys
 * to a pair of permission checks and click handlers. It also subscribes to wallet balance changes
 * and draws the player's current ship alongside room 0. Two indices mark the centred entries in
 * _configs.ShipsInfo and _configs.UpgradedRooms; they wrap at both ends, and each redraw also
 * fills both neighbour slots. Buy handlers charge the wallet and then make the item current. Use
 * handlers demote the previous current item to Purchased before promoting the selected one, and
 * then redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Collections.ObjectModel;

namespace PrisaLin
{
    public class ShipPopupMediator : Window
    {
        #region fields

        /// <summary>
        /// Positions in _configs.ShipsInfo and _configs.UpgradedRooms of the centred entries; kept
        /// within 0..Count-1 by the next and previous handlers.
        /// </summary>
        int _indexShip = 0;
        int _indexRoom = 0;

        IShipPopup _shipPopup = null;

        /// <summary>
        /// Cached by InitShipsByIndex; IsPossibleBuyShip, OnClickBuyShip and UseSkin read it, so it
        /// always reflects the last ship drawn.
        /// </summary>
        ShipInfo _shipInfoCurr;

        readonly Common.IResourcesManager _resourcesManager = null;

        readonly IPlayerWallet _playerWallet = null;
        readonly IUpgadesOwner _upgradesOwner = null;
        readonly IPlayerEventsListener _playerEventsListener = null;
        readonly IProcessOwner _processOwner = null;
        readonly IPlayerData _playerData = null;
        readonly IConfigs _configs = null;
        readonly ISaveManager _saveManager = null;
        readonly IMenuWindowsCache _menuWindowsCache = null;
        readonly IUIElementClickHandler _uiElementClickHandler = null;

        #endregion fields

        #region properties

        /// <summary>
        /// Always true for this window type.
        /// </summary>
        public override bool IsModal
        {
            get
            {
                return true;
            }
        }

        public override LogicAtomWindow TypeWindow
        {
            get
            {
                return LogicAtomWindow.ShipPopup;
            }
        }

        /// <summary>
        /// Gives the base Window the injected resources manager.
        /// </summary>
        protected override Common.IResourcesManager _ResourcesManager { get { return _resourcesManager; } }

        #endregion properties

        #region .ctor
        public ShipPopupMediator(
          LogicAtomWindow windowType,
          IMenuMediator openMenuWindowHandler,
          Common.IResourcesManager resourcesManager,
          IPlayerWallet playerWallet,
          IUpgadesOwner upgradesOwner,
          IPlayerEventsListener playerEventsListener,
          IProcessOwner processOwner,
          IPlayerData playerData,
          IConfigs configs,
          ISaveManager saveManager,
          IMenuWindowsCache menuWindowsCache,
          IUIElementClickHandler uiElementClickHandler,
          Common.IPoolManager poolManager
          )
        {
            _resourcesManager = resourcesManager;

            _playerWallet = playerWallet;
            _upgradesOwner = upgradesOwner;
            _playerEventsListener = playerEventsListener;
            _processOwner = processOwner;
            _playerData = playerData;
            _configs = configs;
            _saveManager = saveManager;
            _menuWindowsCache = menuWindowsCache;
            _uiElementClickHandler = uiElementClickHandler;

            // The view comes from the window cache and is activated here, not instantiated, so it
            // is the same GameObject each time the popup is built from that cache.
            GameObject popupView = menuWindowsCache.GetWindowFromCache(windowType);
            popupView.SetActive(true);

            ShipPopup shipItemListPopup = popupView.GetComponent<ShipPopup>();
            SetView(shipItemListPopup);

            this._shipPopup = shipItemListPopup;
            // The binder comes from the pool manager. The view registers its button sources first,
            // then each key receives a pair: a permission predicate and a parameterless handler to
            // run when it passes.
            Common.Binder<LogicAtomShipPopup> binder = poolManager.Create<Common.Binder<LogicAtomShipPopup>>();
            _shipPopup.SetDependencies(binder);
            binder.BindAction(LogicAtomShipPopup.BuyRoom, this.IsPossibleBuyRoom, this.OnClickBuyRoom);
            binder.BindAction(LogicAtomShipPopup.BuyShip, this.IsPossibleBuyShip, this.OnClickBuyShip);
            binder.BindAction(LogicAtomShipPopup.RoomNext, this.IsPossibleNextRoom, this.OnClickNextRoom);
            binder.BindAction(LogicAtomShipPopup.RoomPrev, this.IsPossiblePrevRoom, this.OnClickPrevRoom);
            binder.BindAction(LogicAtomShipPopup.ShipNext, this.IsPossibleNextShip, this.OnClickNextShip);
            binder.BindAction(LogicAtomShipPopup.ShipPrev, this.IsPossiblePrevShip, this.OnClickPrevShip);
            binder.BindAction(LogicAtomShipPopup.UseRoom, this.IsPossibleUseRoom, this.OnClickUseRoom);
            binder.BindAction(LogicAtomShipPopup.UseShip, this.IsPossibleUseShip, this.OnClickUseShip);

            Initialize();
        }
        #endregion .ctor

        #region unity event methods

        /// <summary>
        /// Subscribes to balance changes and performs the first draw. The ship carousel opens on
        /// the player's current ship, while the room carousel always restarts at index 0.
        /// </summary>
        void Initialize()
        {
            _playerWallet.MoneyChanged += this.OnPlayerMoneyChanged;

            _indexShip = _playerData.CurrentShip;
            InitShipsByIndex(_indexShip);

            _indexRoom = 0;
            InitRoomsByIndex(_indexRoom);

            _shipPopup.SetMoney(_playerWallet.MoneyData);
        }

        /// <summary>
        /// Draws the centre room at index together with its wrapped neighbours. For a New room the
        /// buy button is then enabled only if the balance covers roomObject.data.price; other
        /// states keep what SetCenterRoom set. For example, with a balance of 400 and a price of
        /// 500, the button is disabled.
        /// </summary>
        void InitRoomsByIndex(int index)
        {
            string[] currents = _playerData.GetRoomsByState(ItemState.Current);
            ReadOnlyCollection<RoomData> roomsInfo = _configs.UpgradedRooms;
            RoomData infoCurr = roomsInfo[index];
            RoomObject roomObject = _playerData.GetRoomObject(infoCurr.type, infoCurr.name);

            Sprite sprite = Resources.Load<Sprite>(Common.ResourcesConfig.GetPath(infoCurr.sprite.name));
            _shipPopup.SetCenterRoom(
              sprite,
              roomObject.objectState.state,
              infoCurr
            );
            if (roomObject.objectState.state == ItemState.New)
            {
                if (this._playerWallet.MoneyData.softCurrency >= roomObject.data.price.softCurrency)
                {
                    _shipPopup.EnableRoomBuyButton();
                }
                else
                {
                    _shipPopup.DisableRoomBuyButton();
                }
            }
            RoomData infoPrev = GetPrevRoom(index);
            ItemState statePrev = _playerData.GetRoomObject(infoPrev.type, infoPrev.name).objectState.state;
            sprite = Resources.Load<Sprite>(Common.ResourcesConfig.GetPath(infoPrev.sprite.name));
            _shipPopup.SetLeftRoom(sprite, statePrev);

            RoomData infoNext = GetNextRoom(index);
            ItemState stateNext = _playerData.GetRoomObject(infoNext.type, infoNext.name).objectState.state;
            sprite = Resources.Load<Sprite>(Common.ResourcesConfig.GetPath(infoNext.sprite.name));
            _shipPopup.SetRightRoom(sprite, stateNext);
        }


        /// <summary>
        /// Redraws only the ship carousel, so the ship buy button follows the new balance, and then
        /// updates the corner panel. The room buy button is recomputed only when the room carousel
        /// is redrawn.
        /// </summary>
        void OnPlayerMoneyChanged(object sender, EventArgsGeneric<MoneyData> e)
        {
            InitShipsByIndex(_indexShip);
            _shipPopup.SetMoney(_playerWallet.MoneyData);
        }

        /// <summary>
        /// Refreshes _shipInfoCurr and then draws centre, left and right ships. The balance check
        /// mirrors the room one: a New ship costing 300 with a balance of 300 gets an enabled buy
        /// button, because the comparison is &gt;=.
        /// </summary>
        void InitShipsByIndex(int index)
        {
            _shipInfoCurr = _configs.ShipsInfo[index];

            Sprite sprite = Resources.Load<Sprite>(Common.ResourcesConfig.GetPath(_shipInfoCurr.iconName));
            ItemState state = _playerData.GetShipStatus(_shipInfoCurr.name);
            _shipPopup.SetCenterShip(
              sprite, state,
              _shipInfoCurr
            );
            if (state == ItemState.New)
            {
                if (this._playerWallet.MoneyData.softCurrency >= _shipInfoCurr.price.softCurrency)
                {
                    _shipPopup.EnableShipBuyButton();
                }
                else
                {
                    _shipPopup.DisableShipBuyButton();
                }
            }

            ShipInfo infoPrev = GetPrevShip(index);
            ItemState statePrev = _playerData.GetShipStatus(infoPrev.name);
            sprite = Resources.Load<Sprite>(Common.ResourcesConfig.GetPath(infoPrev.iconName));
            _shipPopup.SetLeftShip(sprite, statePrev);

            ShipInfo infoNext = GetNextShip(index);
            ItemState stateNext = _playerData.GetShipStatus(infoNext.name);
            sprite = Resources.Load<Sprite>(Common.ResourcesConfig.GetPath(infoNext.iconName));
            _shipPopup.SetRightShip(sprite, stateNext);
        }

        #endregion unity event methods

        #region logic methods

        /// <summary>
        /// Wraps below zero to the last entry. With 5 ships, index 0 gives index 4. With a single
        /// ship, both neighbours are the centre ship itself.
        /// </summary>
        ShipInfo GetPrevShip(int index)
        {
            int indexKey = index - 1;
            if (indexKey < 0)
            {
                indexKey = _configs.ShipsInfo.Count - 1;
            }
            return _configs.ShipsInfo[indexKey];
        }

        /// <summary>
        /// Wraps past the end to the first entry; with 5 ships, index 4 gives index 0.
        /// </summary>
        ShipInfo GetNextShip(int index)
        {
            int indexKey = index + 1;
            if (indexKey >= _configs.ShipsInfo.Count)
            {
                indexKey = 0;
            }
            return _configs.ShipsInfo[indexKey];
        }

        /// <summary>
        /// Same wrapping as GetPrevShip, over UpgradedRooms.
        /// </summary>
        RoomData GetPrevRoom(int index)
        {
            int prevIndex = index - 1;
            if (prevIndex < 0)
            {
                prevIndex = _configs.UpgradedRooms.Count - 1;
            }
            return _configs.UpgradedRooms[prevIndex];
        }

        RoomData GetNextRoom(int index)
        {
            int nextIndex = index + 1;
            if (nextIndex >= _configs.UpgradedRooms.Count)
            {
                nextIndex = 0;
            }
            return _configs.UpgradedRooms[nextIndex];
        }

        #endregion logic methods

        #region click methods

        /// <summary>
        /// A click is allowed only if the click handler accepts both the element name and the
        /// GameObject name.
        /// </summary>
        bool IsPossibleClick(string elementName, string gameobjectName)
        {
            return _uiElementClickHandler.IsPossibleClickByElement(elementName) &&
                _uiElementClickHandler.IsPossibleClickByElement(gameobjectName);
        }

        /// <summary>
        /// Requires three things: the centred room is New, the balance covers its price, and its
        /// shipLevel does not exceed ShipImprovementLevel. For example, a room with shipLevel 3
        /// while the improvement level is 2 is refused even when affordable.
        /// </summary>
        bool IsPossibleBuyRoom(string elementName, string gameobjectName,
            System.Action<object[]> args)
        {
            if (IsPossibleClick(elementName, gameobjectName))
            {
                var roomsInfo = _configs.UpgradedRooms;
                RoomData infoCurr = roomsInfo[_indexRoom];
                RoomObject roomObject = _playerData.GetRoomObject(infoCurr.type, infoCurr.name);

                if (roomObject.objectState.state == ItemState.New &&
                   _playerWallet.MoneyData.softCurrency >= roomObject.data.price.softCurrency &&
                   roomObject.data.shipLevel <= _processOwner.ShipImprovementLevel)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks only money and ship level, not the item state. The buy button is hidden for
        /// Current and Purchased ships and disabled for Locked ones.
        /// </summary>
        bool IsPossibleBuyShip(string elementName, string gameobjectName,
            System.Action<object[]> args)
        {
            if (IsPossibleClick(elementName, gameobjectName))
            {
                if (_playerWallet.MoneyData.softCurrency < _shipInfoCurr.price.softCurrency ||
                    _processOwner.ShipImprovementLevel < _shipInfoCurr.level)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The navigation predicates depend only on the shared click gate, and the args delegate is
        /// ignored.
        /// </summary>
        bool IsPossibleNextRoom(string elementName, string gameobjectName,
            System.Action<object[]> args)
        {
            if (IsPossibleClick(elementName, gameobjectName))
            {
                return true;
            }
            return false;
        }

        bool IsPossiblePrevRoom(string elementName, string gameobjectName,
            System.Action<object[]> args)
        {
            if (IsPossibleClick(elementName, gameobjectName))
            {
                return true;
            }
            return false;
        }

        bool IsPossibleNextShip(string elementName, string gameobjectName,
            System.Action<object[]> args)
        {
            if (IsPossibleClick(elementName, gameobjectName))
            {
                return true;
            }
            return false;
        }

        bool IsPossiblePrevShip(string elementName, string gameobjectName,
            System.Action<object[]> args)
        {
            if (IsPossibleClick(elementName, gameobjectName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts only a Purchased room, which matches the one state where SetCenterRoom makes the
        /// use button interactable.
        /// </summary>
        bool IsPossibleUseRoom(string elementName, string gameobjectName,
            System.Action<object[]> args)
        {
            if (IsPossibleClick(elementName, gameobjectName))
            {
                ReadOnlyCollection<RoomData> roomsInfo = _configs.UpgradedRooms;
                RoomData infoCurr = roomsInfo[_indexRoom];
                RoomObject roomObject = _playerData.GetRoomObject(infoCurr.type, infoCurr.name);
                if (roomObject.objectState.state == ItemState.Purchased)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts New or Purchased ships and refuses Current and Locked.
        /// </summary>
        bool IsPossibleUseShip(string elementName, string gameobjectName,
            System.Action<object[]> args)
        {
            if (IsPossibleClick(elementName, gameobjectName))
            {
                ItemState state = _playerData.GetShipStatus(_shipInfoCurr.name);
                if (state == ItemState.New || state == ItemState.Purchased)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Charges the room price through BuyItem together with descriptive parameters, then calls
        /// UseRoom, so a bought room becomes current at once.
        /// </summary>
        void OnClickBuyRoom()
        {
            var roomsInfo = _configs.UpgradedRooms;
            RoomData infoCurr = roomsInfo[_indexRoom];
            RoomObject roomObject = _playerData.GetRoomObject(infoCurr.type, infoCurr.name);

            Dictionary<string, object> parms = new Dictionary<string, object>()
            {
              {"location","ships-rooms"},
              {"name",infoCurr.name},
              {"type","room"},
            };
            this._playerWallet.BuyItem(roomObject.data.price, parms);
            UseRoom();
        }

        /// <summary>
        /// Same flow for ships: pay _shipInfoCurr.price, then make the ship current through
        /// UseSkin.
        /// </summary>
        void OnClickBuyShip()
        {
            Dictionary<string, object> parms = new Dictionary<string, object>()
            {
              {"location","ships-rooms"},
              {"name",_shipInfoCurr.name},
              {"type","ship"},
            };
            this._playerWallet.BuyItem(_shipInfoCurr.price, parms);
            UseSkin();
        }

        /// <summary>
        /// Advances with wraparound, for example from Count-1 back to 0, and then redraws the room
        /// carousel.
        /// </summary>
        void OnClickNextRoom()
        {
            _indexRoom++;
            if (_indexRoom >= _configs.UpgradedRooms.Count)
            {
                _indexRoom = 0;
            }
            InitRoomsByIndex(_indexRoom);
        }

        /// <summary>
        /// Steps back with wraparound, so 0 goes to Count-1.
        /// </summary>
        void OnClickPrevRoom()
        {
            _indexRoom--;
            if (_indexRoom < 0)
            {
                _indexRoom = _configs.UpgradedRooms.Count - 1;
            }
            InitRoomsByIndex(_indexRoom);
        }

        /// <summary>
        /// The ship index wraps the same way over ShipsInfo before the redraw.
        /// </summary>
        void OnClickNextShip()
        {
            _indexShip++;
            if (_indexShip >= _configs.ShipsInfo.Count)
            {
                _indexShip = 0;
            }
            InitShipsByIndex(_indexShip);
        }

        void OnClickPrevShip()
        {
            _indexShip--;
            if (_indexShip < 0)
            {
                _indexShip = _configs.ShipsInfo.Count - 1;
            }
            InitShipsByIndex(_indexShip);
        }

        void OnClickUseRoom()
        {
            UseRoom();
        }

        void OnClickUseShip()
        {
            UseSkin();
        }

        /// <summary>
        /// Demotes the ship stored at CurrentShip before promoting the centred one. If both are the
        /// same ship, the second call leaves it Current. CurrentShip is then updated, the model is
        /// selected, and the carousel is redrawn to show the new badges.
        /// </summary>
        void UseSkin()
        {
            ShipInfo infoCurr = _configs.ShipsInfo[_playerData.CurrentShip];
            _playerData.SetShipStatus(infoCurr.name, ItemState.Purchased);
            _playerData.SetShipStatus(_shipInfoCurr.name, ItemState.Current);
            _playerData.CurrentShip = _indexShip;
            _upgradesOwner.SelectShip(_shipInfoCurr.model);
            InitShipsByIndex(_indexShip);
        }

        /// <summary>
        /// Rooms are current per type: the current room of the selected room's type is set to
        /// Purchased first, and then the selected room becomes Current. This order also keeps the
        /// room Current when it is already the current one.
        /// </summary>
        void UseRoom()
        {
            ReadOnlyCollection<RoomData> roomsInfo = _configs.UpgradedRooms;
            RoomData infoCurr = roomsInfo[_indexRoom];
            RoomData curr = _playerData.GetCurrentRoomByType(infoCurr.type);
            _playerData.SetRoomState(curr, ItemState.Purchased);
            _playerData.SetRoomState(infoCurr, ItemState.Current);
            _upgradesOwner.SelectRoomUpgrade(infoCurr.name);
            InitRoomsByIndex(_indexRoom);
        }

        #endregion click methods
    }
}
