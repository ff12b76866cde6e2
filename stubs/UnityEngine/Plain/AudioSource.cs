// Stand-in for Unity's AudioSource (plays nothing; records what it is told to play).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying { get; private set; }

        /// <summary>Every clip played, by Play or PlayOneShot, oldest first (for tests).</summary>
        public List<AudioClip> Played { get; } = new List<AudioClip>();

        public void Play()
        {
            isPlaying = true;
            Played.Add(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Played.Add(clip);
        }
    }
}
