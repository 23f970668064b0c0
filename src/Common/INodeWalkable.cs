// Common.INodeWalkable: a walker that decides which tiles it may enter (missing project type; implemented by CrewMediator).
namespace Common
{
    public interface INodeWalkable
    {
        bool IsWalkable(TypeOfTile tile);
    }
}
