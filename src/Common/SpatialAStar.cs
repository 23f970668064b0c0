/*
 * Runs A* over a fixed grid of user cells stored row-major, with index = x + Width·y. The
 * constructor wraps every cell once in an internal PathNode. SearchEx discards the previous
 * search's maps and queue, expands the lowest-F node, takes its neighbours from the supplied
 * strategy and records each cell's best predecessor in m_CameFrom. G, H and F are written onto the
 * shared PathNode objects, so they keep their values until a later search overwrites them.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public class SpatialAStar<TPathNode, TUserContext>
        where TPathNode : IPathNode<TUserContext>
        where TUserContext : INodeWalkable
    {
        private static readonly double SQRT_2 = Math.Sqrt(2);

        /// <summary>
        /// Wraps one user cell with its coordinates and the cost values A* writes during a search,
        /// and also serves as the queue's comparer, ordering by F ascending.
        /// </summary>
        internal class PathNode : IPathNode<TUserContext>, IIndexedObject, System.Collections.Generic.IComparer<PathNode>
        {
            public PathNode(int inX, int inY, TPathNode inUserContext)
            {
                X = inX;
                Y = inY;
                UserContext = inUserContext;
            }

            /// <summary>
            /// A placeholder with a default context, used only for its Compare method.
            /// </summary>
            public static readonly PathNode Comparer = new PathNode(0, 0, default(TPathNode));

            public TPathNode UserContext
            {
                get;
                internal set;
            }

            public double G
            {
                get;
                internal set;
            }

            public double H
            {
                get;
                internal set;
            }

            public double F
            {
                get;
                internal set;
            }

            public int Index
            {
                get;
                set;
            }

            public int X
            {
                get;
                internal set;
            }

            public int Y
            {
                get;
                internal set;
            }

            public bool IsWalkable(TUserContext inContext)
            {
                return UserContext.IsWalkable(inContext);
            }
         
            public string DebugNode()
            {
                return UserContext.DebugNode();
            }

            public int Compare(PathNode x, PathNode y)
            {
                if (x.F < y.F) return -1;
                else if (x.F > y.F) return 1;
                else return 0;
            }
        }

        /// <summary>
        /// A presence map with one slot per grid cell, addressed by X + Width·Y. Count moves only
        /// with Add and Remove calls, so it stays correct only when callers add to empty slots and
        /// remove filled ones, as SearchEx does by checking Contains first.
        /// </summary>
        private class OpenCloseMap
        {
            private PathNode[] m_Map;

            public OpenCloseMap(int inWidth, int inHeight)
            {
                m_Map = new PathNode[inWidth * inHeight];
                Width = inWidth;
                Height = inHeight;
            }

            public int Width
            {
                get;
                private set;
            }

            public int Height
            {
                get;
                private set;
            }

            public int Count
            {
                get;
                private set;
            }

            /// <summary>
            /// Returns whatever node occupies the argument's cell, or null if that slot is empty.
            /// </summary>
            public PathNode this[PathNode Node]
            {
                get { return m_Map[Node.X + Width * Node.Y]; }
            }

            public bool IsEmpty
            {
                get
                {
                    return (Count == 0);
                }
            }

            public void Add(PathNode inValue)
            {
                Count++;
                m_Map[inValue.X + Width * inValue.Y] = inValue;
            }

            public bool Contains(PathNode inValue)
            {
                return (m_Map[inValue.X + Width * inValue.Y]!=null);
            }

            public void Remove(PathNode inValue)
            {
                Count--;
                m_Map[inValue.X + Width * inValue.Y] = null;
            }

            /// <summary>
            /// Allocates a fresh array, so no entry from an earlier search survives.
            /// </summary>
            public void Clear()
            {
                Count = 0;
                m_Map= new PathNode[Width*Height];
            }
        }

        private OpenCloseMap m_ClosedSet;
        private OpenCloseMap m_OpenSet;
        private PriorityQueue<PathNode> m_OrderedOpenSet;
        /// <summary>
        /// Predecessor of each cell on its best known route, indexed like the grid; the start cell
        /// never gets an entry.
        /// </summary>
        private PathNode[] m_CameFrom;
        /// <summary>
        /// Marks the nodes whose G, H and F were set in this search; its entries are the same
        /// objects as in m_SearchSpace.
        /// </summary>
        private OpenCloseMap m_RuntimeGrid;
        private PathNode[] m_SearchSpace;

        public TPathNode[] SearchSpace
        {
            get;
            private set;
        }

        public int Width
        {
            get;
            private set;
        }

        public int Height
        {
            get;
            private set;
        }

        private int Size;

        /// <summary>
        /// The grid must hold at least width·height non-null cells, and a null cell throws
        /// ArgumentNullException. Cell i becomes node (i % Width, i / Width): with Width 5, i = 12
        /// gives (2, 2), and 2 + 5·2 maps back to 12.
        /// </summary>
        public SpatialAStar(TPathNode[] inGrid, int width, int height)
        {
            SearchSpace = inGrid;
            Width = width;
            Height = height;
            Size = Width * Height;
            m_SearchSpace = new PathNode[Size];
            m_ClosedSet = new OpenCloseMap(Width,Height);
            m_OpenSet = new OpenCloseMap(Width, Height);
            m_CameFrom = new PathNode[Size];
            m_RuntimeGrid = new OpenCloseMap(Width, Height);
            m_OrderedOpenSet = new PriorityQueue<PathNode>(PathNode.Comparer);


            for (int i = 0; i < Size; i++)
            {
                if (inGrid[i] == null) throw new ArgumentNullException();

                int x = i % Width;
                int y = i / Width;
                m_SearchSpace[i] = new PathNode(x, y, inGrid[i]);
            }
        }

        /// <summary>
        /// http://en.wikipedia.org/wiki/Heuristic_function
        /// </summary>
        /// <param name="inStart"></param>
        /// <param name="inEnd"></param>
        /// <returns></returns>
        internal virtual double Heuristic(PathNode inStart, PathNode inEnd)
        {
            // euclidean distance
             return Math.Sqrt((inStart.X - inEnd.X) * (inStart.X - inEnd.X) + (inStart.Y - inEnd.Y) * (inStart.Y - inEnd.Y));
        }

        /// <summary>
        /// Base step cost between adjacent cells: dx + dy of 1 is a straight step costing 1, 2 is a
        /// diagonal costing √2 and 0 is the same cell; any farther pair throws.
        /// </summary>
        internal virtual double NeighborDistance(PathNode inStart, PathNode inEnd, IPathStrategy strategy)
        {
            /* Horizontal/Vertical don't require sqrt since it's: a squared + b squared = c squared (a=1)*/
            int X_Comp = Math.Abs(inStart.X - inEnd.X);
            int Y_Comp = Math.Abs(inStart.Y - inEnd.Y);
            switch (X_Comp + Y_Comp)
            {
                case 0: return 0;
                case 1: return 1;
                case 2: return SQRT_2;
                default: throw new ApplicationException();
            }
        }

        /// <summary>
        /// Returns the cells from start to end inclusive, a one-item list when both indices match,
        /// or null when the end can't be reached; an index outside the grid throws
        /// IndexOutOfRangeException.
        /// </summary>
        public List<TPathNode> SearchEx(int startIdx, int endIdx, TUserContext inUserContext, IPathStrategy strategy) { 
            // Clean set
            // Clean runtime Grid
            // CleanOrdered set
            // Clean CameFrom Array
            // Get neighbors array

            PathNode Start =  m_SearchSpace[startIdx];
            PathNode End = m_SearchSpace[endIdx];

           
            if (Start == End) return new List<TPathNode> { Start.UserContext };

            // Four slots with the 4-direction strategy and eight with the 8-direction one,
            // refilled for each expanded node.
            PathNode[] Neighbors = strategy.GetNodesArray<PathNode>();

            m_ClosedSet.Clear();
            m_OpenSet.Clear();
            m_RuntimeGrid.Clear();
            m_OrderedOpenSet.Clear();
            m_CameFrom = new PathNode[Size];

            // The start has no cost so far, so F equals its straight-line estimate. It enters the
            // open map, the queue and the runtime grid together, as each newly found cell does in
            // the loop.
            Start.G = 0;
            Start.H = Heuristic(Start, End);
            Start.F = Start.H;
            m_OpenSet.Add(Start);
            m_OrderedOpenSet.Push(Start);
            m_RuntimeGrid.Add(Start);
            while (!m_OpenSet.IsEmpty)
            {
                PathNode x = m_OrderedOpenSet.Pop();
                // When the end is popped, the path is built from its predecessor back to the
                // start, and the end cell is appended last.
                if (x == End)
                {
                    List<TPathNode> res = ReconstructPathEx(m_CameFrom, m_CameFrom[End.X + Width * End.Y]);
                    res.Add(End.UserContext);
                    return res;
                }



                m_OpenSet.Remove(x);
                m_ClosedSet.Add(x);

                strategy.FillNeibors(x.X, x.Y, Width,Height,m_SearchSpace,Neighbors);
                for (int i = 0; i < Neighbors.Length; i++)
                {
                    PathNode y = Neighbors[i];
                    if (y == null) continue;
                    // Neighbours off the grid come back null, and cells impassable for this
                    // context or already expanded are skipped.
                    if (!y.UserContext.IsWalkable(inUserContext) || m_ClosedSet.Contains(y)) continue;
                    // x always has a runtime-grid entry, because every node is added there when
                    // first opened, the start included.
                    double tentative_g_score = m_RuntimeGrid[x].G + NeighborDistance(x, y, strategy);
                    // tentative_is_better marks a first visit, which needs Push; tt marks any
                    // accepted route, including a cheaper one to a node already open, which needs
                    // Update so the queue reorders it.
                    bool tentative_is_better = false;
                    bool tt;
                    if (!m_OpenSet.Contains(y))
                    {
                        m_OpenSet.Add(y);
                        tt = true;
                        tentative_is_better = true;
                    }
                    else
                    {
                        // An open node is changed only when the new route is strictly cheaper; at
                        // equal cost it keeps its first predecessor.
                        tt =tentative_g_score < m_RuntimeGrid[y].G;
                    }
                    if (tt)
                    {
                        m_CameFrom[y.X + Width * y.Y] = x;
                        if( !m_RuntimeGrid.Contains(y))
                            m_RuntimeGrid.Add(y);
                        m_RuntimeGrid[y].G = tentative_g_score;
                        m_RuntimeGrid[y].H = Heuristic(y, End);
                        m_RuntimeGrid[y].F = m_RuntimeGrid[y].G + m_RuntimeGrid[y].H;
                        if (tentative_is_better) m_OrderedOpenSet.Push(y);
                        else m_OrderedOpenSet.Update(y);
                    }
                }
            }

            // The open map emptied without reaching the end, so no path exists for this context.
            return null;
        }

        /// <summary>
        /// Predecessors are walked recursively so the earliest cell is added first. For S→A→B→E,
        /// called with B: B leads to A, A to S and S has none, giving S, A, B, and SearchEx then
        /// appends E.
        /// </summary>
        private List<TPathNode> ReconstructPathEx(PathNode[] came_from, PathNode current_node)
        {

            List<TPathNode> result = new List<TPathNode>();
            ReconstructPathRecursiveEx(came_from, current_node, result);
            return result;
        }


        private void ReconstructPathRecursiveEx(PathNode[] came_from, PathNode current_node, List<TPathNode> result)
        {
            PathNode item =  came_from[current_node.X + Width * current_node.Y];
            if(item!=null)
            {
                ReconstructPathRecursiveEx(came_from, item, result);
                result.Add(current_node.UserContext);
            }else
            {
                result.Add(current_node.UserContext);
            }
        }

        private void StoreNeighborNodes(PathNode inAround, PathNode[] inNeighbors, IPathStrategy strategy)
        {
            var x = inAround.X;
            var  y = inAround.Y;

            
            if (x > 0) inNeighbors[0] = m_SearchSpace[(x - 1) + Width * (y)];
            else inNeighbors[0] = null;

            if (x < Width - 1) inNeighbors[1] = m_SearchSpace[(x + 1) + Width * (y)];
            else inNeighbors[1] = null;

            if (y > 0) inNeighbors[2] = m_SearchSpace[(x) + Width * (y - 1)];
            else inNeighbors[2] = null;

            if (y < Height - 1) inNeighbors[3] = m_SearchSpace[(x) + Width * (y + 1)];
            else inNeighbors[3] = null;

            if (y < Height - 1 && x < Width - 1) inNeighbors[4] = m_SearchSpace[(x+1) + Width * (y + 1)];
            else inNeighbors[4] = null;

            if (y < Height - 1 && x > 0) inNeighbors[5] = m_SearchSpace[(x-1) + Width * (y + 1)];
            else inNeighbors[5] = null;

            if (y > 0 && x > 0) inNeighbors[6] = m_SearchSpace[(x-1) + Width * (y - 1)];
            else inNeighbors[6] = null;

            if (y > 0 && x < Width - 1) inNeighbors[7] = m_SearchSpace[(x+1) + Width * (y - 1)];
            else inNeighbors[7] = null;

        }




    }
}
