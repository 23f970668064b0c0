/*
 * Stores a 3D point as three floats so it can round-trip through a string-keyed dictionary, with
 * V3 and Fill converting to and from a Unity Vector3.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace PrisaLin
{
	[Serializable]
	public class PositionData: IDataSerializable
	{
		public PositionData()
		{

		}

		public PositionData(Vector3 v3)
		{
			this.Fill(v3);
		}

		public void Fill(Vector3 v3)
		{
			this.x = v3.x;
			this.y = v3.y;
			this.z = v3.z;
		}

		[XmlIgnore]
		public Vector3 V3
		{
			get{ return new Vector3(x, y, z); }
			set{ this.Fill(value); }
		}

		public float x;
		public float y;
		public float z;

		public void Initialize ()
		{
		}

		public System.Collections.Generic.Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			// Coordinates are stored as doubles and narrowed back to float on read; a missing key
			// gives 0.
			dic.Add ("x", (double)x);
			dic.Add ("y", (double)y);
			dic.Add ("z", (double)z);
			return dic;
		}

		public void DeSerialize (System.Collections.Generic.Dictionary<string, object> dic)
		{
			this.x = (float)ParseUtils.Parse<double>("x", dic, 0);
			this.y = (float)ParseUtils.Parse<double>("y", dic, 0);
			this.z = (float)ParseUtils.Parse<double>("z", dic, 0);
		}

	}
}
