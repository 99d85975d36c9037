// Stand-in for Unity's AudioSource and AudioClip: they hold their settings and play no sound.
namespace UnityEngine
{
    /// <summary>A placeholder clip with no samples.</summary>
    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing;
        private bool m_Paused;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public bool mute { get; set; }

        public float volume { get; set; } = 1f;

        /// <summary>
        /// Clips hold no samples here, so a sound that does not loop is over as soon as it starts;
        /// a looping one plays until stopped. A paused source is not playing, as in Unity.
        /// </summary>
        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && loop && clip != null; }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            m_Paused = true;
        }

        public void UnPause()
        {
            m_Paused = false;
        }
    }
}
