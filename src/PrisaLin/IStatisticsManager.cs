/*
 * Statistics contract accumulating per-event values, adding 1 by default, with JSON round-trip and
 * asynchronous load.
 */
using System;
namespace PrisaLin
{
	public interface IStatisticsManager
	{
		void AddEvent(TypeOfEvent tp, double amountToAdd = 1);
		string ToJson();
		bool FromJson(String json);
		double GetValue(TypeOfEvent tp);
		void Load (Action callbackDone);
		void Save ();
	}
}
