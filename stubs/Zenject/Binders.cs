// Stand-in for Zenject's binder chains: Bind(...).To<C>().FromInstance/FromComponent().AsSingle()
// and BindFactory<...>().FromFactory<T>().
using System;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Records each choice in the provider that the bind statement's contracts share. Unlike
    /// Zenject's typed binders, To and FromInstance check no type against the contract, so a
    /// mismatch surfaces only when the resolved object is cast.
    /// </summary>
    public class BindBinder
    {
        readonly DiContainer.Provider _provider;

        internal BindBinder(DiContainer.Provider provider)
        {
            _provider = provider;
        }

        public BindBinder To<TConcrete>()
        {
            _provider.Concrete = typeof(TConcrete);
            return this;
        }

        public BindBinder FromInstance(object instance)
        {
            _provider.Instance = instance;
            _provider.HasInstance = true;
            return this;
        }

        // Adds a new component of the concrete type to the GameObject when first resolved.
        public BindBinder FromComponent(GameObject gameObject)
        {
            _provider.Target = gameObject;
            return this;
        }

        public void AsSingle()
        {
            _provider.Single = true;
        }
    }

    public class FactoryBinder
    {
        readonly DiContainer _container;
        readonly Type _factoryType;

        internal FactoryBinder(DiContainer container, Type factoryType)
        {
            _container = container;
            _factoryType = factoryType;
        }

        public void FromFactory<TCustom>() where TCustom : IFactory
        {
            _container.CustomFactories[_factoryType] = typeof(TCustom);
        }
    }
}
