// Stand-in for Zenject.IInitializable (a marker here: the container has no kernel that calls it).
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }
}
