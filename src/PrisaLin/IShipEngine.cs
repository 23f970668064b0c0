/*
 * Engine contract that starts and stops the ship, reports normal and warp speed, and raises events
 * when the speed or its current speed interval changes.
 */
using System;

namespace PrisaLin
{
    public interface IShipEngine
    {
        event EventHandler<EventArgsGeneric<Single, ShipSpeedIntervalData>> SpeedChanged;
        event EventHandler<EventArgsGeneric<ShipSpeedIntervalData>> IntervalChanged;
        ShipSpeedIntervalData CurrentInterval { get; }
        void StopEngine();
        void StartEngine();
        float GetSpeed();
        float GetWarpSpeed();
        bool IsWarpSpeed();
    }
}
