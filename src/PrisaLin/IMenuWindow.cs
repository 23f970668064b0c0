/*
 * Window tagged with the MenuButtons element it belongs to.
 */
namespace PrisaLin
{
    public interface IMenuWindow
    {
        MenuButtons Element { get; }
    }
}
