// Stand-in for UnityEngine.Time: advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double _time;
        internal static double _unscaledTime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }

        internal static void Advance(float unscaledDelta)
        {
            unscaledDeltaTime = unscaledDelta;
            // Not capped by a maximum delta, as Unity's deltaTime is.
            deltaTime = unscaledDelta * timeScale;
            _time += deltaTime;
            _unscaledTime += unscaledDelta;
        }
    }
}
