// Stand-in for Unity's Input, Touch and Screen (plain values: nothing is pressed, the screen is 1080x1920).
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; }
    }

    public class Input
    {
        public static Vector3 mousePosition => Vector3.zero;

        public static bool multiTouchEnabled { get; set; } = true;

        public static int touchCount => 0;

        public static Touch[] touches => new Touch[0];

        public static bool GetMouseButton(int button) => false;

        public static bool GetMouseButtonDown(int button) => false;

        public static bool GetMouseButtonUp(int button) => false;
    }

    public sealed class Screen
    {
        public static int width => 1080;

        public static int height => 1920;
    }
}
