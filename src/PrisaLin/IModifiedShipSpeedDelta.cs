// Service contract of ModifiedShipSpeedDelta, which has no members: a marker.
namespace PrisaLin
{
    public interface IModifiedShipSpeedDelta
    {
    }
}
