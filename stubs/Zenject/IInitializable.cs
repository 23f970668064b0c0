// Stand-in for Zenject.IInitializable (nothing calls it by itself here: the container has no kernel).
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }
}
