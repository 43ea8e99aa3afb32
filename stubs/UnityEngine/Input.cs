// Stand-in for UnityEngine.Input and KeyCode: keys pressed by the start last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2,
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
