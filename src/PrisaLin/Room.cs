/*
 * A room on a grid that can swap its child tile objects for one combined mesh and back again.
 * Collapce gathers the tiles, builds the mesh, replaces the tile list with sub objects and hides
 * the children. Expand undoes each of these steps using the objects that Collapce cached. Rooms
 * whose name contains "Edge" never collapse.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin
{
    public class Room : ColoredObject, IRoom
    {
        public List<IGridObject> tiles = new List<IGridObject>();
        public int roomers = 0;
        public int maxRoomers = 4;

        private IGridObject[] _gridObjects;
        protected BoxCollider _boxCollider;
        protected bool _collapsed;

        protected override void Awake()
        {
            base.Awake();
            _boxCollider = GetComponent<BoxCollider>();
        }

        public Transform GetTransform()
        {
            return transform;
        }

        public bool IsCorridor()
        {
            return name.Contains("Corridor");
        }

        public bool IsCollapsed()
        {
            return _collapsed;
        }

        /// <summary>
        /// Compares footprints on the XZ plane, using the collider's y center and y size as z.
        /// Returns true when either collider is missing or the rectangles don't overlap, and shared
        /// edges count as apart: x spans [-2,2] and [2,4] give true.
        /// </summary>
        public bool CanBeNear(Room other)
        {
            if (_boxCollider == null || other._boxCollider == null)
                return true;

            Vector3 mySize = _boxCollider.size;
            Vector3 myCenter = _boxCollider.center;
            Vector3 myPos = transform.position + new Vector3(myCenter.x, 0, myCenter.y);
            Vector3 otherPos = other.transform.position + new Vector3(other._boxCollider.center.x, 0, other._boxCollider.center.y);
            Vector3 otherSize = other._boxCollider.size;
            if (myPos.x - mySize.x / 2 >= otherPos.x + otherSize.x / 2 ||
                myPos.x + mySize.x / 2 <= otherPos.x - otherSize.x / 2 ||
                myPos.z - mySize.y / 2 >= otherPos.z + otherSize.y / 2 ||
                myPos.z + mySize.y / 2 <= otherPos.z - otherSize.y / 2)
                return true;

            return false;
        }

        public void Collapce(MeshFromSpritesMaterial materialCreator)
        {
            // Includes inactive objects, so a repeated call still finds tiles hidden by an earlier
            // collapse.
            _gridObjects = transform.GetComponentsInChildren<IGridObject>(true);
            if (name.Contains("Edge"))
            {
                tiles = new List<IGridObject>(_gridObjects);
                return;
            }

            if (_collapsed)
                return;

            MeshFromSprites.Create(transform, materialCreator);
            tiles = GridObjectSub.CreateSubs(_gridObjects);
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject goChild = transform.GetChild(i).gameObject;
                goChild.SetActive(false);
            }

            _collapsed = true;
        }

        public void Expand()
        {
            if (name.Contains("Edge"))
                return;

            if (!_collapsed)
                return;

            // Removes the room's MeshFilter and MeshRenderer before the children are shown again.
            DestroyImmediate(GetComponent<MeshFilter>());
            DestroyImmediate(GetComponent<MeshRenderer>());

            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }

            // Relies on _gridObjects cached by Collapce; _collapsed is only true after that has
            // run.
            GridObjectSub.RemoveSubs(tiles, _gridObjects);
            tiles = new List<IGridObject>(_gridObjects);
            _collapsed = false;
        }
    }
}
