// Stand-in for Zenject's factory interfaces: the non-generic marker and the 1- and 2-parameter forms.
namespace Zenject
{
    public interface IFactory
    {
    }

    public interface IFactory<TParam, TValue> : IFactory
    {
        TValue Create(TParam param);
    }

    public interface IFactory<TParam1, TParam2, TValue> : IFactory
    {
        TValue Create(TParam1 param1, TParam2 param2);
    }
}
