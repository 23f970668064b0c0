// Common.IPoolManager: creates objects through the container (missing project type; implemented by PoolManager).
namespace Common
{
    public interface IPoolManager
    {
        T Create<T>(params object[] args);

        T CreateComponent<T>(params object[] args) where T : UnityEngine.Component;
    }
}
