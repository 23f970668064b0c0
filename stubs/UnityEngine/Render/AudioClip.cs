// Stand-in for UnityEngine.AudioClip: a silent clip with a length (see README).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // For blank placeholders (made by reflection).
        AudioClip()
        {
        }

        // Seconds; the engine stand-in may set it for a loaded clip.
        public float length { get; internal set; }
    }
}
