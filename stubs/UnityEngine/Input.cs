// Stand-in for Unity's Input (engine stand-in, no renderer): mouse and keys fed by the Host, applied once per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static bool s_Held, s_Down, s_Up, s_PendDown, s_PendUp;
        static Vector3 s_Position, s_PendPosition;
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<KeyCode, bool>> s_PendKeys = new List<KeyValuePair<KeyCode, bool>>();

        public static Vector3 mousePosition { get { return s_Position; } }

        /// <summary>
        /// Only the left button (0) is tracked in this stub, so buttons 1 and 2 always read false,
        /// while Unity reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }

        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

        internal static void Reset()
        {
            s_Held = s_Down = s_Up = s_PendDown = s_PendUp = false;
            s_Position = s_PendPosition = Vector3.zero;
            s_Keys.Clear();
            s_KeysDown.Clear();
            s_PendKeys.Clear();
        }

        internal static void FeedPress(float x, float y)
        {
            s_PendPosition = new Vector3(x, y, 0f);
            s_PendDown = true;
        }

        internal static void FeedMove(float x, float y) { s_PendPosition = new Vector3(x, y, 0f); }

        internal static void FeedRelease() { s_PendUp = true; }

        internal static void FeedKey(KeyCode key, bool down) { s_PendKeys.Add(new KeyValuePair<KeyCode, bool>(key, down)); }

        internal static void BeginFrame()
        {
            s_Position = s_PendPosition;
            s_Down = s_Up = false;
            if (s_PendDown)
            {
                s_PendDown = false;
                s_Down = !s_Held;
                s_Held = true;
            }
            else if (s_PendUp)
            {
                s_PendUp = false;
                s_Up = s_Held;
                s_Held = false;
            }
            s_KeysDown.Clear();
            foreach (KeyValuePair<KeyCode, bool> k in s_PendKeys)
            {
                if (!k.Value) s_Keys.Remove(k.Key);
                else if (s_Keys.Add(k.Key)) s_KeysDown.Add(k.Key);
            }
            s_PendKeys.Clear();
        }
    }
}
