/*
 * Upgrade owner contract: selects ships and room upgrades by name, sets a level, checks ship
 * availability against an investment, and announces newly available rooms and ships.
 */
using System;

namespace PrisaLin
{
	public interface IUpgadesOwner
	{
		event EventHandler<EventArgsGeneric<RoomData>> AvaibleNewRoom;
		event EventHandler<EventArgsGeneric<ShipInfo>> AvaibleNewShip;
		event EventHandler<EventArgsGeneric<RoomData>> SetRoom;

		void CheckAvaibleShips (ShipInvestment invest);
		void SetLevel (int level);
		void SelectShip(string name);
		void SelectRoomUpgrade(string name);
	}
}
