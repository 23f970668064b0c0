/*
 * Item states valued 0 to 3; the default value is Current.
 */
namespace PrisaLin
{
    public enum ItemState
    {
        Current,
        New,
        Locked,
        Purchased,
    }
}
