// Service contract of ModifiedBossPower; it is only bound, nothing is called through it.
namespace PrisaLin
{
    public interface IModifiedBossPower
    {
    }
}
