/*
 * Stands in for a scene GridObject on a grid with plain data: a name, a stored world position and
 * its properties. CreateSubs swaps each GridObject in its grid cell for such a substitute, and
 * RemoveSubs swaps them back. RemoveSubs pairs the two by index, so both calls need the same array
 * in the same order. Serialization covers only the grid and its type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace PrisaLin
{
    [System.Serializable]
    public class GridObjectSub : IDataSerializable, IGridObject
    {
	    [SerializeField]
	    private IGrid _grid;

	    private string _name;
        private Vector3 _position;
        protected Dictionary<System.Type, Property> _createdProperties;

        public GridObjectSub(string name, Vector3 position, Dictionary<System.Type, Property> createdProperties)
        {
            _name = name;
            _position = position;
            // The dictionary is new but its Property objects are shared, so the loop re-points the
            // source object's properties to this substitute.
            _createdProperties = new Dictionary<System.Type, Property>(createdProperties);

            foreach(KeyValuePair<System.Type, Property> pair in _createdProperties)
            {
                pair.Value.GridObject = this;
            }
        }

        public bool IsVisible { get; set; }

        public static List<IGridObject> CreateSubs(IGridObject[] gridObjects)
        {
            List<IGridObject> subs = new List<IGridObject>();
            foreach (IGridObject item in gridObjects)
            {
                GridObject gridObject = item as GridObject;
                GridObjectSub gridSub = new GridObjectSub(gridObject.name, gridObject.transform.position,  gridObject.GetCreatedProperties());

                IGrid grid = gridObject.Grid;
                if(grid != null) 
                {
                    // The original leaves its cell before the substitute takes the same grid
                    // position; an object without a grid is wrapped but not placed.
                    grid.RemoveObject(gridObject.GridPos, gridObject);
                    gridSub.Grid = grid;
                    grid.SetToCell(gridObject.GridPos, gridSub);
                }

                subs.Add(gridSub);
            }
            return subs;
        }

        public static void RemoveSubs(List<IGridObject> subs, IGridObject[] gridObjects)
        {
            // subs[i] pairs with gridObjects[i], as built by CreateSubs.
            for (int i = 0; i < subs.Count; i++)
            {
                GridObject gridObject = gridObjects[i] as GridObject;
                GridObjectSub gridSub = (GridObjectSub)subs[i];

                IGrid grid = gridObject.Grid;
                if (grid != null)
                {
                    // The substitute leaves at its own stored position and the original returns at
                    // its current one.
                    grid.RemoveObject(gridSub.GridPos, gridSub);
                    grid.SetToCell(gridObject.GridPos, gridObject);
                }
            }

            subs.Clear();
        }

		public IGrid Grid 
		{
			get{
				return _grid;
			}
			set
			{
				_grid = value as Grid;
			}
		}

        public string GetName()
        {
            return _name;
        }

        public Vector3 WorldPos
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        public Vector3 GridPos
        {
            get
            {
                // Computed on each read from WorldPos; the setter converts back, so both stay in
                // step.
                return GridUtils.Instance.WorldPosToGridPos(WorldPos);
            }
            set
            {
                WorldPos = GridUtils.Instance.GridPosToWorldPos(value);
            }
        }

        public bool IsDestroyed 
        {
            get
            {
                return this == null;
            }
        }

		public void SnapToGrid()
		{
			_grid.SetToCell(GridPos, this);
		}

        public void SnapToAxis()
        {
            
        }

        public virtual T GetProperty<T>()
        {
            Property property;
            _createdProperties.TryGetValue(typeof(T), out property);
            // Lookup is by exact type T; a missing entry gives null.
            return (T)(object)property;
        }

        public virtual void Initialize()
        {
        }

		public virtual Dictionary<string, object> Serialize() 
        {
			Dictionary<string, object> dic = new Dictionary<string, object>();
			// The grid's runtime type is stored beside its data so DeSerialize can rebuild the
			// same class.
			dic.Add("typeObj", _grid.GetType());
            dic.Add("_grid", _grid.Serialize());
			return dic;
		}

		public virtual void DeSerialize(Dictionary<string, object> dic) 
        {
            
			string type = ParseUtils.Parse("typeObj", dic, string.Empty);
			System.Type t = System.Type.GetType(type);
			// The grid is built with a parameterless constructor before loading its own data.
			_grid = (IGrid)Activator.CreateInstance(t);
			var info = ParseUtils.Parse("_grid", dic, new Dictionary<string, object>());
			_grid.DeSerialize(info);
		}
    }
}
