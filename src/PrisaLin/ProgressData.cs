/*
 * Records an int start value and a float progress, and converts them to and from a string-keyed
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 219,108

namespace PrisaLin
{
	public class ProgressData : IDataSerializable
	{

		public int startedAt;
		public float progress;


		#region IDataSerializable implementation

		public void Initialize ()
		{
		}

		public Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object> ();

			dic.Add("startedAt", startedAt);
			// progress is stored as a double and narrowed to float on read; missing keys give 0.
			dic.Add("progress", (double)progress);
			return dic;
		}
		
		public void DeSerialize (Dictionary<string, object> dic)
		{
			this.startedAt = ParseUtils.Parse ("startedAt", dic, 0);
			this.progress = (float)ParseUtils.Parse ("progress", dic, 0.0);
		}

		#endregion



	}
}
