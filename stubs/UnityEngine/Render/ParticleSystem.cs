// Stand-in for UnityEngine.ParticleSystem: the game only fetches it (see README).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
    }
}
