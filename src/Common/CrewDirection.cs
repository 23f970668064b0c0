// Common.CrewDirection: the way a crew member faces between two map cells (missing project type).
namespace Common
{
    public enum CrewDirection
    {
        Undefined,
        Left,
        Right,
        Top,
        Bottom
    }
}
