// Stand-in for the engine's input (UnityEngine.Input, Screen, KeyCode): what the host set, derived per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static Vector3 nextPosition;
        static bool nextHeld, held, wasHeld;
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 works here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        internal static void Set(Vector3 position, bool down) { nextPosition = position; nextHeld = down; }
        internal static void Press(KeyCode key) => nextKeys.Add(key);

        internal static void NextFrame()
        {
            wasHeld = held;
            held = nextHeld;
            mousePosition = nextPosition;
            keys.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
        }

        internal static void Reset()
        {
            nextPosition = mousePosition = Vector3.zero;
            nextHeld = held = wasHeld = false;
            nextKeys.Clear();
            keys.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A settable 1080 by 1920 here; Unity's is read-only and gives the window's size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}
