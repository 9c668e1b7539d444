// Stand-in for Unity's engine: audio clips and sources that keep time while they "play"; no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        AudioClip() { }

        /// <summary>
        /// The stream argument is ignored and the clip holds no sample data, only its sizes and a
        /// length of samples divided by frequency.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency,
                length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public class AudioListener : Behaviour
    {
        static bool paused;
        static float pauseStart, pausedTotal;

        // While true, playing sources' time stands still.
        public static bool pause
        {
            get => paused;
            set
            {
                if (value == paused) return;
                if (value) pauseStart = Time.time; else pausedTotal += Time.time - pauseStart;
                paused = value;
            }
        }

        // Game time that passed while the listener was not paused.
        internal static float Clock => (paused ? pauseStart : Time.time) - pausedTotal;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool playOnAwake = true;

        [System.NonSerialized] bool playing;
        [System.NonSerialized] float startClock;

        /// <summary>
        /// Playback here ends once clip.length seconds of unpaused clock time have passed since
        /// Play, whatever the pitch, while in Unity pitch changes how fast a clip plays.
        /// </summary>
        public bool isPlaying => playing && clip != null && (loop || AudioListener.Clock - startClock < clip.length);

        public void Play() { playing = true; startClock = AudioListener.Clock; }
        public void Stop() { playing = false; }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
    }
}
