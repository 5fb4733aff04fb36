// Stand-in for the Unity engine: clips and sources. There is no speaker: a source plays for its
// clip's length in real time, unless it loops.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency == 0 ? 0f : samples / (float)frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Channels and stream are ignored here, while Unity's clip keeps its channel count.
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        public bool playOnAwake = true;
        bool playing;
        float startTime;

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            startTime = World.realTime;
        }

        public void Stop() { playing = false; }

        public bool isPlaying
        {
            get { return playing && isActiveAndEnabled && (loop || World.realTime - startTime < clip.length); }
        }

        internal override void OnActivated()
        {
            if (playOnAwake && enabled) Play();
        }

        internal override void OnDeactivated() { playing = false; }
    }
}
