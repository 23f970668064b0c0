/*
 * Contract returning a modified ship speed and a modified speed delta.
 */
using UnityEngine;

namespace PrisaLin
{
	public interface IValueModifiedShipSpeed
	{
		float GetModifiedShipSpeed(float shipSpeed, float warpSpeed);
		float GetModifiedShipSpeedDelta(float p);
	}
}
