/*
 * Creates objects for callers: plain types through the Zenject container, with the extra arguments
 * passed to it, and components on a new GameObject named after the component type.
 */
using Zenject;
using UnityEngine;

namespace Common
{
    public class PoolManager : IPoolManager
    {
        private readonly DiContainer _container;

        public PoolManager(DiContainer container)
        {
            _container = container;
        }

        public T Create<T>(params object[] args)
        {
            var res = _container.Instantiate<T>(args);
            // A null result from the container is turned into an exception naming the requested
            // type.
            if (res == null)
            {
                throw new UnityException("Missing Factory<" + typeof (T) + ">");
            }
            return res;
        }

        public T CreateComponent<T>(params object[] args) where T : UnityEngine.Component
        {
            var type = typeof (T);
            var go = new GameObject(type.Name);
            var res = go.AddComponent<T>();
            return res;
        }
    }
}
