// Stand-in for the Unity engine: Application, QualitySettings, RuntimePlatform, NetworkReachability.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public enum NetworkReachability
    {
        NotReachable
    }

    public static class Application
    {
        // LinuxPlayer unless the host sets another platform before the scene starts.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        // These machines have no internet.
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.NotReachable; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }
}
