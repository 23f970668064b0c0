/*
 * Input region that raises PointerDown with no payload.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrisaLin
{
    public interface IInputArea
    {
        event EventHandler PointerDown;

    }
}
