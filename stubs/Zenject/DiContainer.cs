// Stand-in for Zenject.DiContainer: a small working DI container (constructor, field, property and
// method injection by type; lazy singles; unbound concrete classes built on demand).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Fills constructors, fields, properties and methods by reflection. Unlike Zenject, which
    /// throws for a contract that has no binding, Resolve here builds any unbound concrete class on
    /// demand. Extra args that no parameter or member takes are dropped silently, where Zenject
    /// reports unused passed parameters.
    /// </summary>
    public class DiContainer
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // What one bind statement gives; shared by all of its contracts.
        internal class Provider
        {
            public Type Concrete;
            public object Instance;
            public bool HasInstance;
            public bool Single;
            public GameObject Target;
        }

        // A later bind of the same contract replaces the earlier one.
        readonly Dictionary<Type, Provider> _providers = new Dictionary<Type, Provider>();
        // Factory type -> custom IFactory type given with FromFactory<T>().
        internal readonly Dictionary<Type, Type> CustomFactories = new Dictionary<Type, Type>();
        // Types whose construction is under way, to catch circular dependencies.
        readonly HashSet<Type> _building = new HashSet<Type>();

        public DiContainer()
        {
            _providers[typeof(DiContainer)] = new Provider { Concrete = typeof(DiContainer), Instance = this, HasInstance = true };
        }

        public BindBinder Bind<TContract>()
        {
            return Bind(typeof(TContract));
        }

        public BindBinder Bind(params Type[] contracts)
        {
            var provider = new Provider { Concrete = contracts[0] };
            foreach (var contract in contracts)
            {
                _providers[contract] = provider;
            }
            return new BindBinder(provider);
        }

        public BindBinder BindInstance<TContract>(TContract instance)
        {
            return Bind(typeof(TContract)).FromInstance(instance);
        }

        public FactoryBinder BindFactory<TValue, TFactory>() where TFactory : Factory<TValue>
        {
            return BindFactoryType(typeof(TFactory));
        }

        public FactoryBinder BindFactory<TParam, TValue, TFactory>() where TFactory : Factory<TParam, TValue>
        {
            return BindFactoryType(typeof(TFactory));
        }

        public FactoryBinder BindFactory<TParam1, TParam2, TValue, TFactory>() where TFactory : Factory<TParam1, TParam2, TValue>
        {
            return BindFactoryType(typeof(TFactory));
        }

        FactoryBinder BindFactoryType(Type factoryType)
        {
            CustomFactories.Remove(factoryType);
            Bind(factoryType).AsSingle();
            return new FactoryBinder(this, factoryType);
        }

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract));
        }

        public object Resolve(Type contract)
        {
            Provider provider;
            if (!_providers.TryGetValue(contract, out provider))
            {
                return Create(contract, null, null, null);
            }
            if (provider.HasInstance)
            {
                return provider.Instance;
            }
            return Create(provider.Concrete, null, provider.Target, provider.Single ? provider : null);
        }

        public T Instantiate<T>()
        {
            return (T)Instantiate(typeof(T), null);
        }

        // Extra args go to constructor parameters (and [Inject] members) of their type, each used once.
        public T Instantiate<T>(IEnumerable<object> extraArgs)
        {
            return (T)Instantiate(typeof(T), extraArgs);
        }

        internal object Instantiate(Type type, IEnumerable<object> extraArgs)
        {
            var extra = extraArgs == null ? new List<object>() : extraArgs.Where(a => a != null).ToList();
            return Create(type, extra, null, null);
        }

        // Adds a new T to the GameObject (Awake runs there), then injects its members.
        public T InstantiateComponent<T>(GameObject gameObject) where T : Component
        {
            return (T)Create(typeof(T), null, gameObject, null);
        }

        // The custom factory bound for a factory type, built once per factory instance; null if none.
        internal TFactory CustomFactory<TFactory>(Type factoryType, ref object cache) where TFactory : class
        {
            Type custom;
            if (cache == null && CustomFactories.TryGetValue(factoryType, out custom))
            {
                cache = Instantiate(custom, null);
            }
            return (TFactory)cache;
        }

        // Builds one object; a single is stored before its members are injected, so member
        // injection may refer back to it.
        object Create(Type type, List<object> extra, GameObject target, Provider single)
        {
            if (!_building.Add(type))
            {
                throw new InvalidOperationException("Zenject: circular dependency while building " + type.FullName);
            }
            object obj;
            try
            {
                obj = target != null ? target.AddComponent(type) : Construct(type, extra);
            }
            finally
            {
                if (single != null)
                {
                    _building.Remove(type);
                }
            }
            try
            {
                if (single != null)
                {
                    single.Instance = obj;
                    single.HasInstance = true;
                }
                InjectMembers(obj, extra);
            }
            finally
            {
                if (single == null)
                {
                    _building.Remove(type);
                }
            }
            return obj;
        }

        object Construct(Type type, List<object> extra)
        {
            if (type.IsAbstract || type.IsInterface || type.IsValueType || type.IsArray || type == typeof(string)
                || typeof(Delegate).IsAssignableFrom(type) || typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                throw new InvalidOperationException("Zenject: unable to resolve " + type.FullName + ": it is not bound and can't be built");
            }
            var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var ctor = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false))
                ?? ctors.OrderByDescending(c => c.IsPublic).ThenByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null)
            {
                throw new InvalidOperationException("Zenject: " + type.FullName + " has no constructor");
            }
            var args = ctor.GetParameters().Select(p => Value(p.ParameterType, extra)).ToArray();
            return ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // The first unused extra arg of the type, else the container's answer.
        object Value(Type type, List<object> extra)
        {
            if (extra != null)
            {
                int i = extra.FindIndex(type.IsInstanceOfType);
                if (i >= 0)
                {
                    object arg = extra[i];
                    extra.RemoveAt(i);
                    return arg;
                }
            }
            return Resolve(type);
        }

        // [Inject] fields and properties (any access, inherited), then [Inject] methods, base class first.
        void InjectMembers(object obj, List<object> extra)
        {
            var types = new List<Type>();
            for (var t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                types.Insert(0, t);
            }
            foreach (var t in types)
            {
                foreach (var f in t.GetFields(Members).Where(f => f.IsDefined(typeof(InjectAttribute), false)))
                {
                    f.SetValue(obj, Value(f.FieldType, extra));
                }
                foreach (var p in t.GetProperties(Members).Where(p => p.IsDefined(typeof(InjectAttribute), false)))
                {
                    p.SetValue(obj, Value(p.PropertyType, extra));
                }
            }
            foreach (var t in types)
            {
                foreach (var m in t.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttribute), false)))
                {
                    var args = m.GetParameters().Select(p => Value(p.ParameterType, extra)).ToArray();
                    m.Invoke(obj, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
        }
    }
}
