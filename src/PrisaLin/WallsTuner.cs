/*
 * Opens doors between adjacent rooms by destroying each wall child whose matching neighbour grid
 * cell holds another room, checking small and big walls against separate offset tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PrisaLin {
  public class WallsTuner {
    /// <summary>
    /// Offset i pairs with the child named Wall followed by i, and the big table pairs with BigWall
    /// children; offsets are in grid cells relative to the room's grid position.
    /// </summary>
    private Vector3[] _doorsCheckOffsets = new Vector3 [] {
      new Vector3(-1, 0, 3),
      new Vector3(0, 0, 3),
      new Vector3(1, 0, 3),
      new Vector3(2, 0, 3),
      new Vector3(3, 0, 2),
      new Vector3(3, 0, 1),
      new Vector3(3, 0, 0),
      new Vector3(3, 0, -1),
    };

    private Vector3[] _bigDoorsCheckOffsets = new Vector3 [] {
      new Vector3(-2, 0, 5),
      new Vector3(1, 0, 5),
      new Vector3(4, 0, 5),
      new Vector3(5, 0, 4),
      new Vector3(5, 0, 1),
      new Vector3(5, 0, -2),
    };

    public void MakeDoors(List<Room> rooms, GridRoot gridRoot) {
      for (var i = 0; i < rooms.Count; i++) {
        MakeDoors(rooms[i], gridRoot);
      }
    }

    public void MakeDoors(Room room, GridRoot gridRoot) {
      RemoveWalls(room, "Wall", _doorsCheckOffsets, gridRoot);
      RemoveWalls(room, "BigWall", _bigDoorsCheckOffsets, gridRoot);
    }

    private void RemoveWalls(Room room, string wallPrefix, Vector3[] doorsCheckOffsets, GridRoot gridRoot) {
      // Starting at -1 looks up the unnumbered child, which is then skipped. Wall2, for example,
      // checks the cell at the room position plus (1, 0, 3), and missing children are ignored.
      for (int i = -1; i < doorsCheckOffsets.Length; i++) {
        var name = wallPrefix + (i == -1 ? string.Empty : i.ToString());
        var wall = room.transform.FindChild(name);
        if (wall) {
          if (i == -1) {
            continue;
          }
          var pos = GridUtils.Instance.WorldPosToGridPos(room.transform.position) + doorsCheckOffsets[i];
          var hasOtherRoom = gridRoot.Grid.GetFromCell(pos) != null;
          if (hasOtherRoom) {
            // Grid children under the wall are removed before the object is destroyed.
            gridRoot.RemoveAllGridChildren(wall);
            UnityUtils.Destroy(wall.gameObject, true);
          }
        }
      }
    }
  }
}
