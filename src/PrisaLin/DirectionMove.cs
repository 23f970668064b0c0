// Direction a scroll view moves to (ScrollViewController).
namespace PrisaLin
{
    public enum DirectionMove
    {
        Next,
        Prev,
    }
}
