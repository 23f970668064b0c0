/*
 * A grid A* variant whose cost for each step is the strategy's heuristic between the two cells,
 * instead of the base's fixed 1 or √2.
 */
namespace Common
{
    public class PathSolver<TPathNode, TUserContext> : SpatialAStar<TPathNode, TUserContext> where TPathNode : IPathNode<TUserContext> where TUserContext: INodeWalkable
    {
        public PathSolver(TPathNode[] inGrid, int width, int height) : base(inGrid, width, height)
        {
        }

        internal override double NeighborDistance(SpatialAStar<TPathNode, TUserContext>.PathNode inStart, SpatialAStar<TPathNode, TUserContext>.PathNode inEnd, IPathStrategy strategy)
        {
            // The 8-direction squared formula makes a diagonal step cost 2.
            return strategy.Heuristic(inStart.X, inStart.Y, inEnd.X, inEnd.Y);
        }
    }
}
