// Stand-in for the Unity engine's Screen and SleepTimeout: a portrait phone screen, settable.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static float dpi = 420;
        public static bool fullScreen = true;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1, SystemSetting = -2;
    }
}
