/*
 * Input source that raises ClickScreen and CameraMoved with a Vector3 and exposes an average tap
 * count. AutoClick switches auto-clicking, and OnDisable is callable from outside.
 */
using System;
using Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrisaLin
{
    public interface IInputManager
    {
        event EventHandler<System.EventArgs> ClickScreen;
        event EventHandler<EventArgsGeneric<Vector3>> CameraMoved;
        int AvgTap { get; }
        void OnDisable();

        void AutoClick(bool isAutoClick);
    }
}
