/*
 * Base for properties attached to a grid object; it holds that object and offers empty virtual
 * Start and gizmo-drawing hooks.
 */
using UnityEngine;

namespace PrisaLin
{
    public class Property
    {
        protected IGridObject _gridObject;

        public IGridObject GridObject
        {
            get { return _gridObject; }
            set { _gridObject = value; }
        }

        public virtual void OnDrawGizmos(Vector3 pos)
        {

        }

        public virtual void Start()
        {

        }
    }
}
