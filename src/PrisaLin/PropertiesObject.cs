/*
 * Holds the Property objects a scene object has created, keyed by concrete type, and returns them
 * whole or by type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
	public class PropertiesObject : MonoBehaviour
	{
		public List<GridObjectProperty> properties = new List<GridObjectProperty>();

		protected Dictionary<System.Type, Property> _createdProperties = new Dictionary<System.Type, Property>();

		protected virtual void Awake()
		{
		}

		void AddProperty(Property prop)
		{
			// One property per concrete type: Dictionary.Add throws on a duplicate before Start
			// runs.
			_createdProperties.Add(prop.GetType(), prop);
			prop.Start();            
		}

		public virtual Dictionary<System.Type, Property> GetCreatedProperties()
		{
			return _createdProperties;
		}

		public virtual T GetProperty<T>()
		{
			Property comp;
			_createdProperties.TryGetValue(typeof(T),out comp);
			return (T)(object)comp;
		}
	}
}
