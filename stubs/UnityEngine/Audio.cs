// Stand-in for the engine's sound (UnityEngine.AudioSource, AudioClip): state only, nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;

        /// <summary>True from Play until Stop.</summary>
        public bool isPlaying { get; private set; }

        /// <summary>The clips played as one-shots so far, oldest first (the stand-in's own record).</summary>
        public readonly System.Collections.Generic.List<AudioClip> PlayedOneShots = new System.Collections.Generic.List<AudioClip>();

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => PlayedOneShots.Add(clip);
    }
}
