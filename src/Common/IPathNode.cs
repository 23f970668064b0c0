// Common.IPathNode<TUserContext>: a path-finding cell (missing project type; implemented by MyPathNode and SpatialAStar's PathNode).
namespace Common
{
    public interface IPathNode<TUserContext>
    {
        bool IsWalkable(TUserContext context);

        string DebugNode();
    }
}
