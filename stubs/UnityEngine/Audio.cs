// Stand-in for the Unity engine: audio; a played clip is printed.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Host side: a blank clip with a name.
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class AudioListener : Behaviour
    {
    }
}
