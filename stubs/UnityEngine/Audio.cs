// Stands in for the game engine's audio: clips, sources that record what they play, the listener.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        // The names of the clips played, in order.
        public readonly List<string> played = new List<string>();

        public void Play() { if (clip != null) played.Add(clip.name); }
    }

    public class AudioListener : Behaviour { }

    public partial class Component
    {
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    }
}
