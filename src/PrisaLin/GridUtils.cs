// PrisaLin.GridUtils: conversions for the ship editor's square grid, cells of 1 world unit (missing project type).
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
    public class GridUtils
    {
        private static GridUtils _instance;

        public static GridUtils Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GridUtils();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The cell holding a world point: each coordinate rounded, so (2.4, 0, -0.6) is (2, 0, -1).
        /// </summary>
        public Vector3 WorldPosToGridPos(Vector3 worldPos)
        {
            return new Vector3(Mathf.Round(worldPos.x), Mathf.Round(worldPos.y), Mathf.Round(worldPos.z));
        }

        public Vector3 GridPosToWorldPos(Vector3 gridPos)
        {
            return gridPos;
        }

        /// <summary>
        /// Offsets of the cells next to a cell: the four sides on x/z, level or one step up or down
        /// (PathFinder adds a corner point where a path changes height).
        /// </summary>
        public List<Vector3> GetNearCells()
        {
            var cells = new List<Vector3>();
            for (int dy = -1; dy <= 1; dy++)
            {
                cells.Add(new Vector3(1, dy, 0));
                cells.Add(new Vector3(-1, dy, 0));
                cells.Add(new Vector3(0, dy, 1));
                cells.Add(new Vector3(0, dy, -1));
            }
            return cells;
        }

        /// <summary>
        /// The cell under the mouse on the horizontal plane at height y, seen through the main camera.
        /// </summary>
        public Vector3 MousePosToGridPos(Vector3 mouse, float y)
        {
            var camera = Camera.main;
            Vector3 near = camera.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, 0f));
            Vector3 far = camera.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, 1f));
            Vector3 dir = far - near;
            // A ray parallel to the plane keeps the near point.
            float t = dir.y != 0f ? (y - near.y) / dir.y : 0f;
            Vector3 hit = near + dir * t;
            hit.y = y;
            return WorldPosToGridPos(hit);
        }
    }
}
