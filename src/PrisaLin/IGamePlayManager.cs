// Service contract of GamePlayManager; it is only bound and resolved, nothing is called through it.
namespace PrisaLin
{
    public interface IGamePlayManager
    {
    }
}
