/*
 * Camera controller contract with events around a zoom-level change plus a finish event, and
 * setters for position, size and alpha, with StartZoom taking an on/off flag.
 */
using UnityEngine;
using System;

namespace PrisaLin
{
	public interface IShipCameraController
	{
		event EventHandler<EventArgsGeneric<ZoomLevel>> BeforeZoomLevelChanged;
		event EventHandler<EventArgsGeneric<ZoomLevel>> AfterZoomLevelChanged;
		event EventHandler FinishZoom;
		ZoomLevel CurrentZoomLevel {get;set;}
		void StartZoom(bool isZoomOn);
		void UpdatePos(Vector3 pos);
		void UpdateSize(float size);
		void UpdateAlpha(float alpha);
		void FinishCameraZoom();
	}
}
