// PrisaLin.Grid: cells keyed by rounded grid position, each holding its objects in order (missing project type).
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
    public class Grid : IGrid
    {
        private Dictionary<Vector3, List<IGridObject>> _cells = new Dictionary<Vector3, List<IGridObject>>(new PosComparer());

        public void SetToCell(Vector3 pos, IGridObject obj)
        {
            var key = Key(pos);
            List<IGridObject> cell;
            if (!_cells.TryGetValue(key, out cell))
            {
                cell = new List<IGridObject>();
                _cells.Add(key, cell);
            }
            if (!cell.Contains(obj))
            {
                cell.Add(obj);
            }
        }

        public void RemoveObject(Vector3 pos, IGridObject obj)
        {
            var key = Key(pos);
            List<IGridObject> cell;
            if (_cells.TryGetValue(key, out cell) && cell.Remove(obj) && cell.Count == 0)
            {
                _cells.Remove(key);
            }
        }

        /// <summary>
        /// The property T of the first object in the cell that has one, or default.
        /// </summary>
        public T GetFromCell<T>(Vector3 pos)
        {
            List<IGridObject> cell;
            if (_cells.TryGetValue(Key(pos), out cell))
            {
                foreach (var obj in cell)
                {
                    T property = obj.GetProperty<T>();
                    if (property != null)
                    {
                        return property;
                    }
                }
            }
            return default(T);
        }

        public IGridObject GetFromCell(Vector3 pos)
        {
            List<IGridObject> cell;
            return _cells.TryGetValue(Key(pos), out cell) ? cell[0] : null;
        }

        /// <summary>
        /// Cells hold live objects, which are not saved: objects register again with SnapToGrid
        /// after a load, so the data is empty and loading clears the grid.
        /// </summary>
        public Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>();
        }

        public void DeSerialize(Dictionary<string, object> dic)
        {
            _cells.Clear();
        }

        private static Vector3 Key(Vector3 pos)
        {
            return new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
        }
    }
}
