/*
 * Frame-rate monitor that raises LowFps without data and FpsChanged with an int value.
 */
using System;
using UnityEngine;

namespace PrisaLin
{
	public interface IFPSCounter
	{
        event EventHandler LowFps;
        event EventHandler<EventArgsGeneric<int>> FpsChanged;
	}
}
