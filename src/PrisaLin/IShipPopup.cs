/*
 * Popup view contract for choosing ships and rooms: center, left and right slots take sprites and
 * item states, buy buttons are toggled per section, and money is shown; only the center slots also
 * take ship info or room data.
 */
using UnityEngine;
using Common;

namespace PrisaLin
{
	public interface IShipPopup
	{
		/// <summary>
		/// The binder is keyed by LogicAtomShipPopup, which covers next, previous, buy and use for
		/// both ship and room.
		/// </summary>
		void SetDependencies(IBinder<LogicAtomShipPopup> binder);
		void SetCenterShip(UnityEngine.Sprite sprite, ItemState current, ShipInfo info);
		void SetLeftShip(UnityEngine.Sprite sprite, ItemState status);
		void SetRightShip(UnityEngine.Sprite sprite, ItemState status);
		void EnableShipBuyButton ();
		void DisableShipBuyButton ();
		void SetCenterRoom(UnityEngine.Sprite sprite, ItemState statusCurr, RoomData roomData);
		void SetLeftRoom(UnityEngine.Sprite sprite, ItemState status);
		void SetRightRoom(UnityEngine.Sprite sprite, ItemState status);
		void EnableRoomBuyButton ();
		void DisableRoomBuyButton ();
		void SetMoney(MoneyData moneyData);
	}
}
