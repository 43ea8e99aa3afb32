// Stand-in for UnityEngine.Input and KeyCode: keys pressed by the start last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27, Space = 32, Alpha1 = 49, Alpha2, Alpha3,
        A = 97, D = 100, P = 112, S = 115, W = 119,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1,
    }

    public static class Input
    {
        private static HashSet<KeyCode> _next = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        public static bool GetKey(KeyCode key) => _down.Contains(key);

        /// <summary>GetKeyDown(key) and GetKey(key) are true during the next frame only.</summary>
        public static void PressKey(KeyCode key) => _next.Add(key);

        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        internal static void BeginFrame() => (_down, _next) = (_next, _down);

        internal static void EndFrame() => _down.Clear();
    }
}
