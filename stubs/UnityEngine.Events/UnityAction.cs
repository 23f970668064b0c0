// Stand-in for UnityEngine.Events.UnityAction delegates (headless engine stand-in; see README).
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}
