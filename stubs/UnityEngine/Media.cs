// Stand-in for the Unity engine's animator, audio, video, sprites and camera: not Unity's code,
// written from what the game's scripts call. Nothing is drawn or heard; each keeps what it plays.
namespace UnityEngine
{
    /// <summary>
    /// Media calls only record their latest request and its time, and Sounding checks that time
    /// against Time.time.
    /// </summary>
    public class Sprite : Object { }

    public class Camera : Behaviour { }

    public class Animator : Behaviour
    {
        internal string lastTrigger;
        public void SetTrigger(string trigger) => lastTrigger = trigger;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        internal float playedAt = float.NegativeInfinity, oneShotAt = float.NegativeInfinity;
        internal AudioClip oneShot;
        internal float oneShotVolume;
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;

        public void Play() => playedAt = Time.time;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // Only the latest one-shot is kept, unlike Unity, where one-shots overlap.
            oneShot = clip;
            oneShotVolume = volumeScale;
            oneShotAt = Time.time;
        }

        internal static bool Sounding(AudioClip c, float at, bool loop) => c != null && (loop ? at > float.NegativeInfinity : Time.time < at + c.length);
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        internal bool playing;
        public VideoClip clip;
        public void Play() => playing = true;
    }
}
