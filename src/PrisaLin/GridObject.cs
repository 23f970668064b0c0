// PrisaLin.GridObject: a scene object that sits in a grid cell and carries properties (missing project type).
using UnityEngine;

namespace PrisaLin
{
    public class GridObject : PropertiesObject, IGridObject
    {
        private IGrid _grid;

        /// <summary>
        /// Creates the properties listed in the inspector before anything asks for them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            foreach (var kind in properties)
            {
                var passable = GetProperty<PassableObject>();
                if (passable == null)
                {
                    passable = new PassableObject();
                    passable.GridObject = this;
                    _createdProperties.Add(typeof(PassableObject), passable);
                    passable.Start();
                }
                passable.isObstacle |= kind == GridObjectProperty.Obstacle;
                passable.isWorkPlace |= kind == GridObjectProperty.WorkPlace;
            }
        }

        public IGrid Grid
        {
            get { return _grid; }
            set { _grid = value; }
        }

        public Vector3 WorldPos
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 GridPos
        {
            get { return GridUtils.Instance.WorldPosToGridPos(WorldPos); }
            set { WorldPos = GridUtils.Instance.GridPosToWorldPos(value); }
        }

        public bool IsDestroyed
        {
            // Unity's == reports a destroyed object as null.
            get { return this == null; }
        }

        /// <summary>
        /// Moves the object onto its cell's position and registers it in that cell.
        /// </summary>
        public void SnapToGrid()
        {
            WorldPos = GridUtils.Instance.GridPosToWorldPos(GridPos);
            if (_grid != null)
            {
                _grid.SetToCell(GridPos, this);
            }
        }
    }
}
