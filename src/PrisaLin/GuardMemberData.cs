/*
 * Guard crew member that adds no fields. It serializes exactly what CrewMemberData does, by
 * copying the base dictionary.
 */
namespace PrisaLin
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	[Serializable]
	public class GuardMemberData : CrewMemberData, IDataSerializable
	{
		#region IDataSerializable implementation

		public override void Initialize ()
		{

		}

		public override Dictionary<string, object> Serialize ()
		{
			// The copy yields a separate dictionary with the same entries and values as the base
			// result.
			var res = new Dictionary<string, object> ();
			Dictionary<string, object> parentDic = base.Serialize ();
			foreach (var item in parentDic) {
				res.Add (item.Key, item.Value);
			}
			return res;
		}

		public override void DeSerialize (Dictionary<string, object> dic)
		{
			base.DeSerialize (dic);
		}

		#endregion
	}
}
