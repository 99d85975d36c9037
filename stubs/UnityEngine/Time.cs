// Stand-in for Unity's Time, advanced by UnityEngine.StandIn.Engine.Frame().
namespace UnityEngine
{
    public class Time
    {
        internal static float _deltaTime;
        internal static float _unscaledDeltaTime;
        internal static float _time;
        internal static float _unscaledTime;
        internal static int _frameCount;
        internal static float _timeScale = 1f;
        internal static float _fixedDeltaTime = 0.02f;
        internal static float _fixedTime;
        internal static bool _inFixedStep;
        internal static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();

        public static float deltaTime => _inFixedStep ? _fixedDeltaTime : _deltaTime;

        public static float unscaledDeltaTime => _unscaledDeltaTime;

        public static float smoothDeltaTime => _deltaTime;

        public static float fixedDeltaTime
        {
            get => _fixedDeltaTime;
            set => _fixedDeltaTime = value;
        }

        public static float time => _inFixedStep ? _fixedTime : _time;

        public static float unscaledTime => _unscaledTime;

        public static float realtimeSinceStartup => (float)_clock.Elapsed.TotalSeconds;

        public static int frameCount => _frameCount;

        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = value < 0f ? 0f : value;
        }

        internal static void ResetAll()
        {
            _deltaTime = 0f;
            _unscaledDeltaTime = 0f;
            _time = 0f;
            _unscaledTime = 0f;
            _frameCount = 0;
            _timeScale = 1f;
            _fixedDeltaTime = 0.02f;
            _fixedTime = 0f;
            _inFixedStep = false;
        }
    }
}
