// Stand-in for the Unity engine: Time (frame step, scaled game time, fixed physics step).
namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta;
        internal static double now;
        internal static bool inFixedStep;

        // Inside a physics step (WaitForFixedUpdate coroutines) this is the fixed step, as in Unity.
        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float time
        {
            get { return (float)now; }
        }

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            frameDelta = 0f;
            now = 0;
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
