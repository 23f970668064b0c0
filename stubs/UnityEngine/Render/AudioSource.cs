// Stand-in for UnityEngine.AudioSource: keeps what it is told to play, plays no sound (see README).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float m_Volume = 1f;
        bool m_Playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        // Clamped to 0..1, as in Unity.
        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying { get { return m_Playing && clip != null; } }

        // Stand-in for tests: the last clip given to PlayOneShot.
        public AudioClip lastOneShot { get; private set; }

        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }
}
