/*
 * Ship that loads from given ShipData or without it, with a completion callback, raising
 * BeforeShipLoading and then AfterShipLoaded with the ShipData. It saves into ShipData and shows a
 * guest ship with callbacks for the middle point and for hiding.
 */
using System;
using Common;
using UnityEngine;

namespace PrisaLin
{
    public interface IShip
    {
        event EventHandler BeforeShipLoading;

        event EventHandler<EventArgsGeneric<ShipData>> AfterShipLoaded;

        IShipHolder GetShipHolder();

        void Load(ShipData data, Action calback);

        void Load(Action calback);

        void ShowGuestShip(string prefabName, string roomName, Action onMiddle, Func<bool> waitOnMiddle, Action onHide);

        void Save(ShipData data);
    }
}
