// Stand-in for Zenject's Factory<...> base classes. Create hands on to the custom IFactory bound with
// FromFactory<T>(), else builds TValue through the container with the params as extra args.
namespace Zenject
{
    public class Factory<TValue>
    {
    }

    public class Factory<TParam, TValue>
    {
        [Inject] DiContainer _container;
        object _custom;

        public virtual TValue Create(TParam param)
        {
            var custom = _container.CustomFactory<IFactory<TParam, TValue>>(GetType(), ref _custom);
            if (custom != null)
            {
                return custom.Create(param);
            }
            return (TValue)_container.Instantiate(typeof(TValue), new object[] { param });
        }
    }

    public class Factory<TParam1, TParam2, TValue>
    {
        [Inject] DiContainer _container;
        object _custom;

        public virtual TValue Create(TParam1 param1, TParam2 param2)
        {
            var custom = _container.CustomFactory<IFactory<TParam1, TParam2, TValue>>(GetType(), ref _custom);
            if (custom != null)
            {
                return custom.Create(param1, param2);
            }
            return (TValue)_container.Instantiate(typeof(TValue), new object[] { param1, param2 });
        }
    }
}
