// Stand-in for the Unity engine (UnityEngine): Input, read per frame from what the device holds, as the host gives it
// (Host.Press and Host.Release for keys and mouse buttons, Host.Touch for the fingers on the screen). A key or button is
// "down" in the first frame it is held and "up" in the first frame it is not; a finger's phase is worked out the same way.
// As on a phone, the first finger also works the left mouse button and moves the pointer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        internal static readonly List<Vector2> s_Fingers = new List<Vector2>();
        internal static Vector3 s_MousePosition;
        static readonly HashSet<KeyCode> s_HeldBefore = new HashSet<KeyCode>();
        static readonly List<Vector2> s_FingersBefore = new List<Vector2>();

        public static bool anyKey
        {
            get { return s_Held.Count > 0 || s_Fingers.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return s_Held.Any(Down) || Down(KeyCode.Mouse0); }
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        // The fingers on the screen in order, and those lifted since the last frame (Ended).
        public static Touch[] touches
        {
            get
            {
                Touch[] list = new Touch[Math.Max(s_Fingers.Count, s_FingersBefore.Count)];
                for (int i = 0; i < list.Length; i++)
                {
                    if (i >= s_Fingers.Count)
                    {
                        list[i] = new Touch(s_FingersBefore[i], TouchPhase.Ended);
                    }
                    else
                    {
                        TouchPhase phase = i >= s_FingersBefore.Count ? TouchPhase.Began
                            : s_Fingers[i] != s_FingersBefore[i] ? TouchPhase.Moved : TouchPhase.Stationary;
                        list[i] = new Touch(s_Fingers[i], phase);
                    }
                }
                return list;
            }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static bool GetKey(KeyCode key)
        {
            return Held(key, false);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Down(key);
        }

        // A key by its name ("escape", "a"), as the engine names them.
        public static bool GetKeyDown(string name)
        {
            return Down(Enum.Parse<KeyCode>(name, true));
        }

        public static bool GetMouseButton(int button)
        {
            return Held(KeyCode.Mouse0 + button, false);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Down(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return Held(KeyCode.Mouse0 + button, true) && !Held(KeyCode.Mouse0 + button, false);
        }

        static bool Held(KeyCode key, bool before)
        {
            return (before ? s_HeldBefore : s_Held).Contains(key) || key == KeyCode.Mouse0 && (before ? s_FingersBefore : s_Fingers).Count > 0;
        }

        static bool Down(KeyCode key)
        {
            return Held(key, false) && !Held(key, true);
        }

        // The frame is over: what is held now is what was held before the next one.
        internal static void EndFrame()
        {
            s_HeldBefore.Clear();
            s_HeldBefore.UnionWith(s_Held);
            s_FingersBefore.Clear();
            s_FingersBefore.AddRange(s_Fingers);
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_Fingers.Clear();
            s_MousePosition = Vector3.zero;
            EndFrame();
        }
    }
}
