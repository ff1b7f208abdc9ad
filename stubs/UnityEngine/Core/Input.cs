// Engine stand-in: Input holds what the host set for this frame (mouse, one touch mirroring it, keys, acceleration).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Space = 32, R = 114, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Escape = 27 }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static bool held, down, up, nextHeld;
        static Vector3 position, nextPosition, lastPosition;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        static Touch[] touchList = new Touch[0];
        static Vector2? second, nextSecond;

        public static Vector3 mousePosition => position;
        public static Vector3 acceleration { get; internal set; }
        /// <summary>
        /// Only button 0 ever reads as pressed here; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static Touch GetTouch(int index) => touchList[index];

        internal static void SetPointer(Vector2 p, bool pressed) { nextPosition = p; nextHeld = pressed; }
        internal static void MovePointer(Vector2 p) => nextPosition = p;
        internal static void SetSecondTouch(Vector2? p) => nextSecond = p;
        internal static void SetKey(KeyCode key, bool pressed) { if (pressed) nextKeys.Add(key); else nextKeys.Remove(key); }

        internal static void BeginFrame()
        {
            lastPosition = position;
            position = nextPosition;
            down = nextHeld && !held; up = !nextHeld && held; held = nextHeld;
            keysDown.Clear();
            foreach (var k in nextKeys) if (!keys.Contains(k)) keysDown.Add(k);
            keys.Clear(); keys.UnionWith(nextKeys);
            if (held || up)
            {
                var delta = (Vector2)(position - lastPosition);
                var phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : delta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
                touchList = new[] { new Touch { fingerId = 0, position = position, phase = phase } };
            }
            else touchList = new Touch[0];
            // A second finger held by the host, beside the pointer's touch.
            if (nextSecond.HasValue)
                touchList = touchList.Concat(new[] { new Touch { fingerId = 1, position = nextSecond.Value, phase = second.HasValue ? TouchPhase.Stationary : TouchPhase.Began } }).ToArray();
            second = nextSecond;
        }
        internal static void Reset()
        {
            held = down = up = nextHeld = false; position = nextPosition = lastPosition = Vector3.zero; acceleration = Vector3.zero;
            keys.Clear(); keysDown.Clear(); nextKeys.Clear(); touchList = new Touch[0]; second = nextSecond = null;
        }
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, AutoRotation = 5 }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public struct Resolution { public int width { get; set; } public int height { get; set; } }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        /// <summary>
        /// Setting it only stores the value here; on a device Unity turns the display, so width and
        /// height swap.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }
}
