// Stand-in for UnityEngine.Canvas: the game only finds it and toggles enabled (see README).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}
