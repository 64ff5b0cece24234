// Stand-in for Unity's engine: Time (virtual seconds, a fixed step per frame) and Input (keys pressed, held and
// released by the host; GetKeyDown/GetKeyUp on that frame only, inputString, the arrow-key axes).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)Laufzeit.zeit; }
        }

        public static float deltaTime
        {
            get { return Laufzeit.schritt; }
        }

        public static float smoothDeltaTime
        {
            get { return Laufzeit.schritt; }
        }

        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Comma, Minus, Period, Slash, Equals, Question,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> gehalten = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> runter = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> hoch = new HashSet<KeyCode>();
        private static readonly List<(KeyCode taste, bool gedrueckt, string zeichen)> wartend = new List<(KeyCode, bool, string)>();
        private static string getippt = string.Empty;

        // stand-in only: the key goes down on the next frame, typing zeichen (Unity: "\b" backspace, "\n" return)
        public static void TasteDruecken(KeyCode taste, string zeichen)
        {
            wartend.Add((taste, true, zeichen ?? string.Empty));
        }

        // stand-in only: the key comes up on the next frame
        public static void TasteLoslassen(KeyCode taste)
        {
            wartend.Add((taste, false, string.Empty));
        }

        internal static void NeuesFrame()
        {
            runter.Clear();
            hoch.Clear();
            getippt = string.Empty;
            foreach ((KeyCode taste, bool gedrueckt, string zeichen) in wartend)
            {
                if (gedrueckt && gehalten.Add(taste))
                {
                    runter.Add(taste);
                    getippt += zeichen;
                }
                else if (!gedrueckt && gehalten.Remove(taste))
                {
                    hoch.Add(taste);
                }
            }
            wartend.Clear();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return runter.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return hoch.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return gehalten.Contains(key);
        }

        public static bool anyKeyDown
        {
            get { return runter.Count > 0; }
        }

        public static string inputString
        {
            get { return getippt; }
        }

        public static Vector3 acceleration
        {
            // Always zero in this stub, whereas Unity reports the device accelerometer.
            get { return Vector3.zero; }
        }

        /// <summary>
        /// Only the arrow keys count here, with no smoothing, and an unknown axis gives 0; Unity's
        /// default axes also use other keys and smooth the value, and an undefined axis name throws
        /// an ArgumentException.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal")
            {
                return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
            }
            if (axisName == "Vertical")
            {
                return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
            }
            return 0;
        }
    }
}
