// Stand-in for Unity's Time, advanced by UnityEngine.StandIn.Engine.Frame().
namespace UnityEngine
{
    public class Time
    {
        internal const float FixedStep = 0.02f;
        internal static float _deltaTime;
        internal static float _time;
        internal static int _frameCount;
        internal static float _timeScale = 1f;
        internal static float _fixedTime;
        internal static bool _inFixedStep;
        internal static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();

        public static float deltaTime => _inFixedStep ? FixedStep : _deltaTime;

        /// <summary>
        /// This stub returns the raw frame delta with no smoothing, unlike Unity.
        /// </summary>
        public static float smoothDeltaTime => _deltaTime;

        /// <summary>
        /// This is read-only here, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => FixedStep;

        public static float time => _inFixedStep ? _fixedTime : _time;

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
            _time = 0f;
            _frameCount = 0;
            _timeScale = 1f;
            _fixedTime = 0f;
            _inFixedStep = false;
        }
    }
}
