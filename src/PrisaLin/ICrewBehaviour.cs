// Contract of VipBehaviour, which has no public members: a marker.
namespace PrisaLin
{
    public interface ICrewBehaviour
    {
    }
}
