/*
 * Base data for processes: a name and a duration, with the dictionary serialization that the
 * subclasses here extend by calling base. CreateProcess returns null and GetCoeff returns 1 at
 * this level; subclasses override them to build a concrete process and to choose a coefficient.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;

namespace PrisaLin
{
	[Serializable]
	public class ProcessData : IDataSerializable
	{
		public ProcessData()
		{
		}

		/// <summary>
		/// Duration reads and writes the public duration field directly.
		/// </summary>
		public float Duration { get { return duration; } 
			set { duration = value; }
		}

        public virtual IProcess CreateProcess(DiContainer _container)
		{
			return null;
		}

		public string name = string.Empty;
		public float duration;


        #region implemented abstract members of IDataSerializable

        public virtual void Initialize()
		{
		}

        public virtual Dictionary<string, object> Serialize()
		{
			var dic = new Dictionary<string, object> ();
			dic.Add ("name", name);
			// duration is written as a float, unlike the double casts elsewhere, and is read back
			// with a float default.
			dic.Add ("duration", duration);
			return dic;
		}

        public virtual void DeSerialize(Dictionary<string, object> dic)
		{
			name = ParseUtils.Parse ("name", dic, string.Empty);
			duration = ParseUtils.Parse ("duration", dic, 0.0f);
		}

		public virtual double GetCoeff(int improvement)
		{
			return 1;
		}

		#endregion
	}
}
