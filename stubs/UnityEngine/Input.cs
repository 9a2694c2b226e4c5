// Stand-in for UnityEngine's Input (Unity is not on this machine): the host queues one state per
// frame (Host.Tap, Swipe, PressKey, Click); each frame reads the next one, or nothing pressed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal class State
        {
            internal bool down, up, overUI;
            internal Vector3 mouse;
            internal KeyCode key;
            internal GameObject target;
        }

        internal static readonly List<State> queue = new List<State>();
        internal static State now = new State();

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => now.mouse;

        internal static void Next()
        {
            Vector3 m = now.mouse;
            now = queue.Count > 0 ? queue[0] : new State { mouse = m };
            if (queue.Count > 0)
            {
                queue.RemoveAt(0);
            }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && now.down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && now.up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && now.key == key;
        }
    }
}
