// Stand-in for the Unity engine: audio sources and clips; a source keeps its play position in unscaled time and makes no sound.
namespace UnityEngine
{
    /// <summary>
    /// isPlaying is computed rather than stored: it uses pitch-scaled real time since Play, held by
    /// Pause, and turns false once a non-looping clip's length is passed.
    /// </summary>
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
        public bool loop;
        bool playing, paused;
        float pos, mark;
        static float Now => Time.realtimeSinceStartup;
        float Position => paused ? pos : pos + (Now - mark) * pitch;
        public bool isPlaying => playing && !paused && (loop || clip != null && Position < clip.length);
        public void Play() { playing = true; paused = false; pos = 0; mark = Now; }
        public void Stop() { playing = paused = false; }
        public void Pause() { if (paused) return; pos = Position; paused = true; }
        public void UnPause() { if (!paused) return; paused = false; mark = Now; }
    }
}
