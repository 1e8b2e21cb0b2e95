// Stand-in for the Unity engine's Time: a fixed step of EngineHost.FrameTime per frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => EngineHost.FrameTime;
        public static float time => (float)EngineHost.time;
        public static float timeSinceLevelLoad => (float)EngineHost.levelTime;
    }
}
