/*
 * Spreads a breadth-first wave over PassableObject cells and rebuilds a path from it.
 * GetReachableCells grows from a start cell one ring per wave, stamping wave indexes and, on foot,
 * the cell each was reached from. It stops at the wave limit or at a cell accepted by filterCell.
 * FindPath follows those PrevPos links back from the end point to the object's grid position, so a
 * walking wave must have reached that point first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin
{
    public class PathFinder
    {
        #region private member
        List<Vector3> _points = new List<Vector3>();
        #endregion

        public PathFinder()
        {
            
        }

        public MovingPath FindPath(IGridObject goThis, Vector3 endPoint, float speed)
        {
            if(Find(goThis, endPoint, ref speed))
            {
                var points = _points.ToArray();
                return new MovingPath(points, speed);
            }
            return null;
        }

        bool Find(IGridObject goThis, Vector3 endPoint, ref float speed)
        {
            _points.Clear();
            IGrid gridInfo = goThis.Grid;
            // The path is built end first, each earlier point inserted at the front.
            _points.Insert(0, endPoint);

            while(endPoint != goThis.GridPos)
            {
                // Cells sit one unit below positions objects occupy, so the lookup goes down and
                // the stored PrevPos comes back up.
                var newCell = gridInfo.GetFromCell<PassableObject>(endPoint + Vector3.down);
                endPoint = newCell.PrevPos + Vector3.up;

                // On a height change a corner at the higher y and the lower point's x and z is
                // added: (2,1,0) then (3,0,0) gives (3,1,0) between them.
                if(_points[0].y != endPoint.y)
                {
                    Vector3 additionalPoint = _points[0].y < endPoint.y ? _points[0] : endPoint;
                    additionalPoint.y = _points[0].y < endPoint.y ? endPoint.y : _points[0].y;
                    _points.Insert(0, additionalPoint);
                }
                _points.Insert(0, endPoint);
            }
            return true;
        }

        public void GetReachableCells(PassableObject cell, int waveLength, bool byAir, System.Func<PassableObject, bool> filterCell)
        {
            if (waveLength == 0)
                return;

            if (cell == null
                || cell.GridObject == null
                || cell.GridObject.Grid == null)
            {
                return;
            }

            IGrid grid = cell.GridObject.Grid;
            Dictionary<Vector3, PassableObject> cells = new Dictionary<Vector3, PassableObject>(new PosComparer());
            Dictionary<Vector3, PassableObject> justVisitedCells = new Dictionary<Vector3, PassableObject>(new PosComparer());

            cells.Add(cell.GridObject.GridPos, cell);
            
            if (byAir)
            {
                cell.ShootWaveIdx = 0;
            }
            else
            {
                cell.WalkWaveIdx = 0;
            }

            // If the start cell already passes filterCell no wave is spread.
            if (filterCell(cell))
                return;

            // Wave i + 1 per pass, so at most waveLength rings beyond the start.
            for (int i = 0; i < waveLength; i++)
            {

                if (GetReachableCells(grid, i + 1, byAir, cells, justVisitedCells, filterCell))
                {
                    break;
                }
            }
        }

        public bool GetReachableCells(
            IGrid grid, 
            int waveIdx, 
            bool byAir, 
            Dictionary<Vector3, PassableObject> cells, 
            Dictionary<Vector3, PassableObject> justVisitedCells,
            System.Func<PassableObject, bool> filterCell)
        {
            bool reached = false;
            List<Vector3> nearCells = GridUtils.Instance.GetNearCells();
            // cells holds every cell reached so far; newCells collects this wave's front, merged
            // in only after the loop since cells is being iterated.
            Dictionary<Vector3, PassableObject> newCells = new Dictionary<Vector3, PassableObject>(new PosComparer());


            foreach (KeyValuePair<Vector3, PassableObject> cell in cells)
            {
                // Cells whose wave index for the chosen mode is below waveIdx - 1 belong to older
                // fronts and do not spread.
                if ((byAir ? cell.Value.ShootWaveIdx : cell.Value.WalkWaveIdx) < waveIdx - 1)
                    continue;

                Vector3 gridPos = cell.Key;
                
                nearCells.ForEach(n =>
                {
                    Vector3 iCell = n + gridPos;
                    // Positions already reached, in this front or already visited are skipped;
                    // empty positions and walking blockers go to justVisitedCells so they are
                    // checked once and never spread.
                    if (cells.ContainsKey(iCell) || newCells.ContainsKey(iCell) || justVisitedCells.ContainsKey(iCell))
                        return;

                    PassableObject cellInfo = grid.GetFromCell<PassableObject>(iCell);
                    if(cellInfo == null)
                    {
                        justVisitedCells.Add(iCell, null);
                        return;
                    }

                    if(byAir)
                    {
                        newCells.Add(iCell, cellInfo);
                        cellInfo.ShootWaveIdx = waveIdx;
                    }

                    if (!byAir)
                    {
                        // Walking spreads only through cells that are neither obstacles nor
                        // workplaces; blocked ones still get PrevPos and wave index, so they can
                        // be a walk target.
                        if (!cellInfo.isObstacle && !cellInfo.isWorkPlace)
                        {
                            newCells.Add(iCell, cellInfo);
                        }
                        else 
                        {
                            justVisitedCells.Add(iCell, cellInfo);
                        }

                        cellInfo.PrevPos = gridPos;

                        cellInfo.WalkWaveIdx = waveIdx;
                    }
                    // filterCell sees every found cell, blocked ones included; a hit ends the
                    // search after this wave finishes.
                    if(filterCell(cellInfo))
                    {
                        reached = true;
                    }
                });
            }

            foreach (KeyValuePair<Vector3, PassableObject> cell in newCells)
            {
                cells.Add(cell.Key, cell.Value);
            }

            return reached;
        }
    }
}
