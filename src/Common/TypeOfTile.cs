// Common.TypeOfTile: passability of a crew map tile (missing project type).
namespace Common
{
    public enum TypeOfTile
    {
        empty,
        wall
    }
}
