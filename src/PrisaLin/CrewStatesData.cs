/*
 * Settings record for crew behaviour: intervals and durations as floats, and search path lengths
 * and a cycle count as ints. Serialize writes every field under its own name, widening floats to
 * double. DeSerialize reads the same keys back with a narrowing cast.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace PrisaLin{
	/// <summary>
	/// Crew timing and path-length settings. All fields are read back on load.
	/// </summary>
	[Serializable]
	public class CrewStatesData : IDataSerializable{

		public float checkPathInterval 			= 3;
		public float checkTalkInterval 			= 5;

		public float workDuration 				= 10;
		public float talkDuration 				= 4;

		public float minTalkInterval 			= 1;

		public float showFraseDuration 			= 1;

		public int lookForTransporterPathLength = 30;

		/// <summary>
		/// Pairs with lookForWorkMinPathLength below; the defaults give a span of 5 to 20, and no
		/// check here ties the minimum to the maximum.
		/// </summary>
		public int lookForWorkPathLength 		= 20;
		public int lookForWorkMinPathLength 	= 5;

		/// <summary>
		/// Same 5-to-20 default span as the work pair above.
		/// </summary>
		public int lookForInspectingPathLength	= 20;
		public int lookForInspectingMinPathLength = 5;

		public int inspectCycles 				= 6;

		public CrewStatesData(){}

		public void Initialize(){
		}

		public Dictionary<string, object> Serialize(){
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("checkPathInterval", (double)checkPathInterval);
			dic.Add("checkTalkInterval", (double)checkTalkInterval);
			dic.Add("workDuration", (double)workDuration);
			dic.Add("talkDuration", (double)talkDuration);
			dic.Add("minTalkInterval", (double)minTalkInterval);
			dic.Add("showFraseDuration", (double)showFraseDuration);
			// These int casts change nothing; only the float fields change type on the way out.
			dic.Add("lookForTransporterPathLength", (int)lookForTransporterPathLength);
			dic.Add("lookForWorkPathLength", (int)lookForWorkPathLength);
			dic.Add("lookForWorkMinPathLength", (int)lookForWorkMinPathLength);
			dic.Add("lookForInspectingPathLength", (int)lookForInspectingPathLength);
			dic.Add("lookForInspectingMinPathLength", (int)lookForInspectingMinPathLength);
			dic.Add("inspectCycles", (int)inspectCycles);
			return dic;
		}

		/// <summary>
		/// A missing float key loads as 0, not as the field default. A missing int key keeps the
		/// value the field had before.
		/// </summary>
		public void DeSerialize(Dictionary<string, object> dic){
			// Parsed as double because Serialize stored doubles, then cast back to float.
			checkPathInterval = (float)ParseUtils.Parse<double>("checkPathInterval", dic, 0);
			checkTalkInterval = (float)ParseUtils.Parse<double>("checkTalkInterval", dic, 0);
			workDuration = (float)ParseUtils.Parse<double>("workDuration", dic, 0);
			talkDuration = (float)ParseUtils.Parse<double>("talkDuration", dic, 0);
			minTalkInterval = (float)ParseUtils.Parse<double>("minTalkInterval", dic, 0);
			showFraseDuration = (float)ParseUtils.Parse<double>("showFraseDuration", dic, 0);
			// Example: loading {"inspectCycles": 8} into a fresh instance sets inspectCycles to 8,
			// leaves lookForWorkPathLength at 20, and drops checkPathInterval to 0.
			lookForTransporterPathLength = ParseUtils.Parse<int>("lookForTransporterPathLength", dic, lookForTransporterPathLength);
			lookForWorkPathLength = ParseUtils.Parse<int>("lookForWorkPathLength", dic, lookForWorkPathLength);
			lookForWorkMinPathLength = ParseUtils.Parse<int>("lookForWorkMinPathLength", dic, lookForWorkMinPathLength);
			lookForInspectingPathLength = ParseUtils.Parse<int>("lookForInspectingPathLength", dic, lookForInspectingPathLength);
			lookForInspectingMinPathLength = ParseUtils.Parse<int>("lookForInspectingMinPathLength", dic, lookForInspectingMinPathLength);
			inspectCycles = ParseUtils.Parse<int>("inspectCycles", dic, inspectCycles);
		}

	}
}
