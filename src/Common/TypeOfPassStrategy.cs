// Common.TypeOfPassStrategy: the neighbour layouts PathStrategy can create (missing project type).
namespace Common
{
    public enum TypeOfPassStrategy
    {
        square_direction_4,
        square_direction_8
    }
}
