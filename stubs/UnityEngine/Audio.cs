// Stand-in for the Unity engine: audio sources and clips; a source keeps its play position in unscaled time and makes no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples, channels, frequency;
        public float length => frequency > 0 ? samples / (float)frequency : 0;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, panStereo;
        public bool loop, mute;
        bool playing, paused;
        float pos, mark, oneShotEnd = -1;
        static float Now => Time.realtimeSinceStartup;
        float Raw => paused ? pos : pos + (Now - mark) * pitch;
        public float time
        {
            get { if (!playing || clip == null || clip.length <= 0) return 0; return loop ? Raw % clip.length : Mathf.Min(Raw, clip.length); }
            set { pos = value; mark = Now; }
        }
        public bool isPlaying => !paused && (playing && (loop || clip != null && Raw < clip.length) || Now < oneShotEnd);
        public void Play() { playing = true; paused = false; pos = 0; mark = Now; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) { oneShotEnd = Mathf.Max(oneShotEnd, Now + oneShot.length / pitch); }
        public void Stop() { playing = paused = false; pos = 0; oneShotEnd = -1; }
        public void Pause() { if (paused) return; pos = Raw; paused = true; }
        public void UnPause() { if (!paused) return; paused = false; mark = Now; }
    }
}
