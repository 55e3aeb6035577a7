// Stand-in for AudioSource and AudioListener (UnityEngine): playback state kept and timed, no sound made.
namespace UnityEngine
{
    public class AudioBehaviour : Behaviour { }

    public sealed class AudioListener : AudioBehaviour { }

    public sealed class AudioSource : AudioBehaviour
    {
        bool m_playing;
        float m_startTime;    // unscaled time when the current play started
        float m_oneShotEnd = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        float Now => Time.unscaledTime;

        float Elapsed => Now - m_startTime;

        bool MainPlaying
        {
            get
            {
                if (!m_playing || (object)clip == null) return false;
                if (loop) return true;
                return Elapsed <= clip.length;
            }
        }

        /// <summary>True after Play until Stop or, for a non-looping clip, until its length has elapsed.</summary>
        public bool isPlaying => MainPlaying || Now < m_oneShotEnd;

        public void Play()
        {
            if ((object)clip == null) return;
            m_playing = true;
            m_startTime = Now;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if ((object)clip == null) return;
            float end = Now + clip.length;
            if (end > m_oneShotEnd) m_oneShotEnd = end;
        }

        public void Stop()
        {
            m_playing = false;
            m_oneShotEnd = float.NegativeInfinity;
        }

        void OnEnable()
        {
            if (playOnAwake && (object)clip != null) Play();
        }

        void OnDisable()
        {
            Stop();
        }
    }
}
