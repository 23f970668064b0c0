/*
 * Renders the ship and room carousels of an upgrade shop popup and routes its eight buttons to
 * actions chosen elsewhere. Each carousel has a centre slot and left and right neighbour slots.
 * Every slot shows a sprite plus at most one of three badge images, and the badge is chosen from
 * an ItemState. The centre slot also sets localized description text, the buy and use buttons, and
 * the price. SetDependencies hands each button to a binder under a LogicAtomShipPopup key. The
 * Enable and Disable methods let the caller adjust buy-button interactivity after a centre slot
 * has been drawn.
 */
using UnityEngine;
using UnityEngine.UI;

using PrisaLin;

namespace PrisaLin
{
    /// <summary>
    /// The Unity view half of the popup; ShipPopupMediator in the same namespace finds this
    /// component on the cached window object and drives every Set method shown here.
    /// </summary>
    public class ShipPopup : ListPopup, IShipPopup
    {
        #region [Serialize fields]

        /// <summary>
        /// Balance display in the popup corner, refreshed only through SetMoney.
        /// </summary>
        [SerializeField]
        CurrencyPanel _cornerCurrencyPanel;

        #region ShipInfo

        [SerializeField]
        Text _shipHeader;

        /// <summary>
        /// Receives the localized item name with its level substituted; _shipDesc2 receives the
        /// localized description.
        /// </summary>
        [SerializeField]
        Text _shipDesc1;

        [SerializeField]
        Text _shipDesc2;

        /// <summary>
        /// Shown for the Current and Purchased states and hidden for New and Locked; it is
        /// clickable only for Purchased.
        /// </summary>
        [SerializeField]
        Button _shipUseSkinButton;

        /// <summary>
        /// Shown for the New and Locked states and hidden once the ship is owned, whether Current
        /// or Purchased.
        /// </summary>
        [SerializeField]
        Button _shipBuyButton;

        /// <summary>
        /// Written only in the states that show the buy button, so while the button is hidden it
        /// keeps whatever price was last drawn.
        /// </summary>
        [SerializeField]
        Text _shipPriceBuy;

        /// <summary>
        /// Left neighbour slot: a sprite image plus three badge overlays, of which at most one is
        /// active at a time.
        /// </summary>
        [SerializeField]
        Image _shipLeftImage;

        [SerializeField]
        Image _shipLeftImageCurrent;

        [SerializeField]
        Image _shipLeftImageNew;

        [SerializeField]
        Image _shipLeftImageLocked;

        /// <summary>
        /// Centre slot for the selected ship, with the same badge layout as the side slots.
        /// </summary>
        [SerializeField]
        Image _shipCenterImage;

        [SerializeField]
        Image _shipCenterImageCurrent;

        [SerializeField]
        Image _shipCenterImageNew;

        [SerializeField]
        Image _shipCenterImageLocked;

        /// <summary>
        /// Right neighbour slot, drawn by SetRightShip.
        /// </summary>
        [SerializeField]
        Image _shipRightImage;

        [SerializeField]
        Image _shipRightImageCurrent;

        [SerializeField]
        Image _shipRightImageNew;

        [SerializeField]
        Image _shipRightImageLocked;

        /// <summary>
        /// The next and previous buttons carry no handlers here; SetDependencies exposes them to
        /// the binder as ShipNext and ShipPrev.
        /// </summary>
        [SerializeField]
        Button _shipNextButton;

        [SerializeField]
        Button _shipPrevButton;

        #endregion ShipInfo

        #region RoomInfo

        [SerializeField]
        Text _roomHeader;

        /// <summary>
        /// Room counterparts of the ship description fields; the room name gets the ship level
        /// substituted, not a room level.
        /// </summary>
        [SerializeField]
        Text _roomDesc1;

        [SerializeField]
        Text _roomDesc2;

        /// <summary>
        /// Follows the same visibility and interactivity rules per state as _shipUseSkinButton.
        /// </summary>
        [SerializeField]
        Button _roomUseSkinButton;

        /// <summary>
        /// Follows the same per-state rules as _shipBuyButton.
        /// </summary>
        [SerializeField]
        Button _roomBuyButton;


        [SerializeField]
        Transform roomPriceGroupUpgrButton;

        [SerializeField]
        Transform roomIsBoughtGroupUpgrButton;


        /// <summary>
        /// Room carousel slots mirror the ship slots: each has a sprite image plus Current, New and
        /// Locked badges.
        /// </summary>
        [SerializeField]
        Image _roomLeftImage;

        [SerializeField]
        Image _roomLeftImageCurrent;

        [SerializeField]
        Image _roomLeftImageNew;

        [SerializeField]
        Image _roomLeftImageLocked;

        [SerializeField]
        Image _roomCenterImage;

        [SerializeField]
        Image _roomCenterImageCurrent;

        [SerializeField]
        Image _roomCenterImageNew;

        [SerializeField]
        Image _roomCenterImageLocked;

        [SerializeField]
        Image _roomRightImage;

        [SerializeField]
        Image _roomRightImageCurrent;

        [SerializeField]
        Image _roomRightImageNew;

        [SerializeField]
        Image _roomRightImageLocked;

        /// <summary>
        /// Exposed to the binder as RoomNext and RoomPrev.
        /// </summary>
        [SerializeField]
        Button _roomNextButton;

        [SerializeField]
        Button _roomPrevButton;

        /// <summary>
        /// Like _shipPriceBuy, written only when the room buy button is shown.
        /// </summary>
        [SerializeField]
        Text _roomPriceBuy;

        #endregion RoomInfo

        #endregion [Serialize fields]

        #region IShipPopup INTERFACE METHODS

        IUpgadesOwner _upgradesOwner = null;
        IPlayerWallet _playerWallet = null;
        IProcessOwner _processOwner = null;
        IPlayerEventsListener _playerEventsListener = null;
        IPlayerData _playerData = null;
        ISaveManager _saveManager = null;
        IConfigs _configs = null;
        IUIElementClickHandler _uiClickHandler = null;

        #endregion IShipPopup INTERFACE METHODS

        #region [Dependencies]

        /// <summary>
        /// Wraps each of the eight buttons in a ButtonEventSource and registers it under its key.
        /// The mediator then binds a predicate and a handler to the same keys, so every key here
        /// must match one used there for a click to reach any logic.
        /// </summary>
        public void SetDependencies(Common.IBinder<LogicAtomShipPopup> binder)
        {
            binder.BindSource(LogicAtomShipPopup.BuyRoom, new Common.ButtonEventSource(_roomBuyButton));
            binder.BindSource(LogicAtomShipPopup.BuyShip, new Common.ButtonEventSource(_shipBuyButton));
            binder.BindSource(LogicAtomShipPopup.RoomNext, new Common.ButtonEventSource(_roomNextButton));
            binder.BindSource(LogicAtomShipPopup.RoomPrev, new Common.ButtonEventSource(_roomPrevButton));
            binder.BindSource(LogicAtomShipPopup.ShipNext, new Common.ButtonEventSource(_shipNextButton));
            binder.BindSource(LogicAtomShipPopup.ShipPrev, new Common.ButtonEventSource(_shipPrevButton));
            binder.BindSource(LogicAtomShipPopup.UseRoom, new Common.ButtonEventSource(_roomUseSkinButton));
            binder.BindSource(LogicAtomShipPopup.UseShip, new Common.ButtonEventSource(_shipUseSkinButton));
        }

        #endregion [Dependencies]

        /// <summary>
        /// Draws the centre ship and its controls. For New, the buy button ends up interactable;
        /// the mediator then immediately calls Enable or DisableShipBuyButton depending on the
        /// player's balance. For Locked, the button is visible but disabled, and the price is shown
        /// as information.
        /// </summary>
        public void SetCenterShip(
          Sprite sprite,
          ItemState current, //bought new
          ShipInfo info
        )
        {
            _shipCenterImage.sprite = sprite;

            // For example, a localized name of "Cruiser &level" with info.level 3 becomes "Cruiser
            // 3"; a string without the token passes through unchanged.
            _shipDesc1.text = Localization.GetString(info.name).Replace("&level", info.level.ToString());
            _shipDesc2.text = Localization.GetString(info.desc);

            // Every case sets all three badges explicitly, so redrawing the slot with a different
            // state never leaves a stale badge visible.
            switch (current)
            {
                case ItemState.New:
                    {
                        _shipCenterImageLocked.gameObject.SetActive(false);
                        _shipCenterImageCurrent.gameObject.SetActive(false);
                        _shipCenterImageNew.gameObject.SetActive(true);

                        // The final interactable value in this block is true; this state leaves
                        // the use button hidden.
                        _shipBuyButton.interactable = false;
                        _shipBuyButton.gameObject.SetActive(true);
                        _shipBuyButton.interactable = true;
                        _shipUseSkinButton.gameObject.SetActive(false);


                        // The soft-currency amount is formatted through UnityUtils.GetText.
                        _shipPriceBuy.text = UnityUtils.GetText(info.price.softCurrency);
                    }
                    break;
                // The active ship shows a use button that cannot be pressed, so re-selecting it
                // does nothing.
                case ItemState.Current:
                    {
                        _shipCenterImageLocked.gameObject.SetActive(false);
                        _shipCenterImageCurrent.gameObject.SetActive(true);
                        _shipCenterImageNew.gameObject.SetActive(false);

                        _shipBuyButton.gameObject.SetActive(false);
                        _shipUseSkinButton.gameObject.SetActive(true);
                        _shipUseSkinButton.interactable = false;
                    }
                    break;
                // Locked is the only state where the buy button is visible but stays
                // non-interactable, and no Enable call follows from the mediator for this state.
                case ItemState.Locked:
                    {
                        _shipCenterImageLocked.gameObject.SetActive(true);
                        _shipCenterImageCurrent.gameObject.SetActive(false);
                        _shipCenterImageNew.gameObject.SetActive(false);

                        _shipBuyButton.interactable = false;
                        _shipBuyButton.gameObject.SetActive(true);
                        _shipUseSkinButton.gameObject.SetActive(false);
                        _shipUseSkinButton.interactable = false;

                        _shipPriceBuy.text = UnityUtils.GetText(info.price.softCurrency);
                    }
                    break;
                // Owned but not active: no badge is shown, and the use button is clickable so the
                // player can switch to this ship.
                case ItemState.Purchased:
                    {
                        _shipCenterImageLocked.gameObject.SetActive(false);
                        _shipCenterImageCurrent.gameObject.SetActive(false);
                        _shipCenterImageNew.gameObject.SetActive(false);

                        _shipBuyButton.gameObject.SetActive(false);
                        _shipUseSkinButton.gameObject.SetActive(true);
                        _shipUseSkinButton.interactable = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws only the sprite and badge of the right neighbour; side slots have no text or
        /// buttons. Purchased hides all three badges, just as it does in the centre slot.
        /// </summary>
        public void SetRightShip(Sprite sprite,
            ItemState current //bought new
          )
        {
            _shipRightImage.sprite = sprite;

            switch (current)
            {
                case ItemState.New:
                    {
                        _shipRightImageLocked.gameObject.SetActive(false);
                        _shipRightImageCurrent.gameObject.SetActive(false);
                        _shipRightImageNew.gameObject.SetActive(true);
                    }
                    break;
                case ItemState.Current:
                    {
                        _shipRightImageLocked.gameObject.SetActive(false);
                        _shipRightImageCurrent.gameObject.SetActive(true);
                        _shipRightImageNew.gameObject.SetActive(false);
                    }
                    break;
                case ItemState.Locked:
                    {
                        _shipRightImageLocked.gameObject.SetActive(true);
                        _shipRightImageCurrent.gameObject.SetActive(false);
                        _shipRightImageNew.gameObject.SetActive(false);
                    }
                    break;
                case ItemState.Purchased:
                    {
                        _shipRightImageLocked.gameObject.SetActive(false);
                        _shipRightImageCurrent.gameObject.SetActive(false);
                        _shipRightImageNew.gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Mirror of SetRightShip for the left neighbour, with identical badge rules per state.
        /// </summary>
        public void SetLeftShip(
          Sprite sprite,
          ItemState current //bought new
          )
        {
            _shipLeftImage.sprite = sprite;

            switch (current)
            {
                case ItemState.New:
                    {
                        _shipLeftImageLocked.gameObject.SetActive(false);
                        _shipLeftImageCurrent.gameObject.SetActive(false);
                        _shipLeftImageNew.gameObject.SetActive(true);
                    }
                    break;
                case ItemState.Current:
                    {
                        _shipLeftImageLocked.gameObject.SetActive(false);
                        _shipLeftImageCurrent.gameObject.SetActive(true);
                        _shipLeftImageNew.gameObject.SetActive(false);
                    }
                    break;
                case ItemState.Locked:
                    {
                        _shipLeftImageLocked.gameObject.SetActive(true);
                        _shipLeftImageCurrent.gameObject.SetActive(false);
                        _shipLeftImageNew.gameObject.SetActive(false);
                    }
                    break;
                case ItemState.Purchased:
                    {
                        _shipLeftImageLocked.gameObject.SetActive(false);
                        _shipLeftImageCurrent.gameObject.SetActive(false);
                        _shipLeftImageNew.gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Changes only interactivity, not visibility, so calling it while the buy button is hidden
        /// has no visible effect.
        /// </summary>
        public void EnableShipBuyButton()
        {
            _shipBuyButton.interactable = true;
        }

        public void DisableShipBuyButton()
        {
            _shipBuyButton.interactable = false;
        }

        /// <summary>
        /// Room version of SetCenterShip with the same state table. Text comes from RoomData, and
        /// the level substituted into the name is data.shipLevel.
        /// </summary>
        public void SetCenterRoom(Sprite sprite, ItemState current, RoomData data)
        {
            _roomCenterImage.sprite = sprite;

            // For example, "Cabin for level &level" with shipLevel 2 becomes "Cabin for level 2".
            _roomDesc1.text = Localization.GetString(data.name).Replace("&level", data.shipLevel.ToString());
            _roomDesc2.text = Localization.GetString(data.description);

            // The branches below match SetCenterShip case for case, applied to the room fields.
            switch (current)
            {
                case ItemState.New:
                    {
                        _roomCenterImageLocked.gameObject.SetActive(false);
                        _roomCenterImageCurrent.gameObject.SetActive(false);
                        _roomCenterImageNew.gameObject.SetActive(true);

                        // As for ships, New leaves the buy button interactable until the mediator
                        // narrows it by balance.
                        _roomBuyButton.interactable = false;
                        _roomBuyButton.gameObject.SetActive(true);
                        _roomBuyButton.interactable = true;
                        _roomUseSkinButton.gameObject.SetActive(false);

                        _roomPriceBuy.text = UnityUtils.GetText(data.price.softCurrency);
                    }
                    break;
                case ItemState.Current:
                    {
                        _roomCenterImageLocked.gameObject.SetActive(false);
                        _roomCenterImageCurrent.gameObject.SetActive(true);
                        _roomCenterImageNew.gameObject.SetActive(false);

                        _roomBuyButton.gameObject.SetActive(false);
                        _roomUseSkinButton.gameObject.SetActive(true);
                        _roomUseSkinButton.interactable = false;
                    }
                    break;
                // Visible, disabled, and showing its price.
                case ItemState.Locked:
                    {
                        _roomCenterImageLocked.gameObject.SetActive(true);
                        _roomCenterImageCurrent.gameObject.SetActive(false);
                        _roomCenterImageNew.gameObject.SetActive(false);

                        _roomBuyButton.interactable = false;
                        _roomBuyButton.gameObject.SetActive(true);
                        _roomUseSkinButton.gameObject.SetActive(false);
                        _roomUseSkinButton.interactable = false;

                        _roomPriceBuy.text = UnityUtils.GetText(data.price.softCurrency);
                    }
                    break;
                // Owned but inactive room: no badge, and the use button is enabled.
                case ItemState.Purchased:
                    {
                        _roomCenterImageLocked.gameObject.SetActive(false);
                        _roomCenterImageCurrent.gameObject.SetActive(false);
                        _roomCenterImageNew.gameObject.SetActive(false);

                        _roomBuyButton.gameObject.SetActive(false);
                        _roomUseSkinButton.gameObject.SetActive(true);
                        _roomUseSkinButton.interactable = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Right room neighbour: sprite plus one badge, or none for Purchased.
        /// </summary>
        public void SetRightRoom(Sprite sprite,
           ItemState current //bought new
         )
        {
            _roomRightImage.sprite = sprite;

            switch (current)
            {
                case ItemState.New:
                    {
                        _roomRightImageLocked.gameObject.SetActive(false);
                        _roomRightImageCurrent.gameObject.SetActive(false);
                        _roomRightImageNew.gameObject.SetActive(true);
                    }
                    break;
                case ItemState.Current:
                    {
                        _roomRightImageLocked.gameObject.SetActive(false);
                        _roomRightImageCurrent.gameObject.SetActive(true);
                        _roomRightImageNew.gameObject.SetActive(false);
                    }
                    break;
                case ItemState.Locked:
                    {
                        _roomRightImageLocked.gameObject.SetActive(true);
                        _roomRightImageCurrent.gameObject.SetActive(false);
                        _roomRightImageNew.gameObject.SetActive(false);
                    }
                    break;
                case ItemState.Purchased:
                    {
                        _roomRightImageLocked.gameObject.SetActive(false);
                        _roomRightImageCurrent.gameObject.SetActive(false);
                        _roomRightImageNew.gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Left room neighbour, with the same rules as SetRightRoom.
        /// </summary>
        public void SetLeftRoom(Sprite sprite,
            ItemState current //bought new
          )
        {
            _roomLeftImage.sprite = sprite;

            switch (current)
            {
                case ItemState.New:
                    {
                        _roomLeftImageLocked.gameObject.SetActive(false);
                        _roomLeftImageCurrent.gameObject.SetActive(false);
                        _roomLeftImageNew.gameObject.SetActive(true);
                    }
                    break;
                case ItemState.Current:
                    {
                        _roomLeftImageLocked.gameObject.SetActive(false);
                        _roomLeftImageCurrent.gameObject.SetActive(true);
                        _roomLeftImageNew.gameObject.SetActive(false);
                    }
                    break;
                case ItemState.Locked:
                    {
                        _roomLeftImageLocked.gameObject.SetActive(true);
                        _roomLeftImageCurrent.gameObject.SetActive(false);
                        _roomLeftImageNew.gameObject.SetActive(false);
                    }
                    break;
                case ItemState.Purchased:
                    {
                        _roomLeftImageLocked.gameObject.SetActive(false);
                        _roomLeftImageCurrent.gameObject.SetActive(false);
                        _roomLeftImageNew.gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Interactivity-only toggles for the room buy button, called by the mediator after
        /// SetCenterRoom when the room is New.
        /// </summary>
        public void EnableRoomBuyButton()
        {
            _roomBuyButton.interactable = true;
        }

        public void DisableRoomBuyButton()
        {
            _roomBuyButton.interactable = false;
        }


        /// <summary>
        /// Forwards the balance to the corner panel. The mediator calls this on open and on every
        /// wallet change.
        /// </summary>
        public void SetMoney(MoneyData moneyData)
        {
            _cornerCurrencyPanel.SetMoney(moneyData);
        }

        /// <summary>
        /// Overrides the ListPopup member with a constant false for every instance.
        /// </summary>
        public override bool IsDestroy
        {
            get { return false; }
        }

    }
}
