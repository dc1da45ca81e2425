// Stand-in for Unity's Input, KeyCode, Touch and TouchPhase: the host presses keys and sets
// touches, which count for the next Engine.Frame() only; axes are always 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static Touch[] queuedTouches, touches = new Touch[0];

        // Host side.
        public static void PressKey(KeyCode key) => queuedKeys.Add(key);
        public static void SetTouches(params Touch[] t) => queuedTouches = t ?? new Touch[0];
        internal static void NextFrame()
        {
            keysDown = queuedKeys; queuedKeys = new HashSet<KeyCode>();
            touches = queuedTouches ?? new Touch[0]; queuedTouches = null;
        }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Same as GetKeyDown here, so a key counts as held for one frame only; Unity reports it on
        /// every frame while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Never true here, unlike Unity.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static float GetAxis(string axisName) => 0f;
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2,
    }
}
