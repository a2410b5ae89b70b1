// Stand-in for the Unity engine's AudioSource, AudioClip and AudioListener (no Unity here): nothing is heard; what plays is recorded.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Length in seconds (settable by the host, which has no sound files).</summary>
        public float length = 1f;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute, playOnAwake = true;
        float playedAt = -1f;
        /// <summary>The last clip given to PlayOneShot, its volume scale and how many one-shots were played.</summary>
        public AudioClip lastOneShot;
        public float lastOneShotVolume;
        public int oneShotCount;

        /// <summary>True from Play until Stop/Pause, or until a clip that does not loop has run out.</summary>
        public bool isPlaying => playedAt >= 0f && (loop || clip == null || Time.unscaledTime - playedAt < clip.length);
        public void Play() { playedAt = Time.unscaledTime; }
        public void Stop() { playedAt = -1f; }
        public void Pause() { playedAt = -1f; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; lastOneShotVolume = volumeScale; oneShotCount++; }
    }
}
