// Stand-in for UnityEngine.AudioSource: keeps what it is told to play, plays no sound (see README).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        AudioClip m_Clip;
        [SerializeField]
        float m_Volume = 1f;
        [SerializeField]
        bool m_Loop;
        bool m_Playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        // Clamped to 0..1, as in Unity.
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        // Unity's; src/ doesn't read it. True from Play (with a clip) until Stop.
        public bool isPlaying { get { return m_Playing && m_Clip != null; } }

        // Stand-in for tests: the last clip given to PlayOneShot.
        public AudioClip lastOneShot { get; private set; }

        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }
}
