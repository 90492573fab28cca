// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode. Nothing is read from a device: the host sets the
// state with the stand-in setters (SetMouse, SetKey, SetTouches) and the getters answer as Unity's do for
// the frame. At the frame's end (EngineLoop.FrameEnd) the went-down/went-up flags clear, Began/Moved touches become
// Stationary and Ended/Canceled ones go. The first touch also drives mouse button 0, as Unity's
// simulateMouseWithTouches does.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static List<Touch> touches = new List<Touch>();
        static Vector3 mouseAt, mouseAtFrameStart;

        static Input()
        {
            EngineLoop.FrameEnd += EndFrame;
        }

        // --- stand-in setters (the host's part) ---

        // Moves the mouse and holds or releases a button (0 left, 1 right, 2 middle).
        public static void SetMouse(Vector3 position, bool down, int button = 0)
        {
            mouseAt = position;
            if (mouse[button] != down)
            {
                mouse[button] = down;
                (down ? mouseDown : mouseUp)[button] = true;
            }
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && keys.Add(key))
            {
                keysDown.Add(key);
            }
            else if (!down)
            {
                keys.Remove(key);
            }
        }

        // The touches of this frame, with their phases.
        public static void SetTouches(params Touch[] list)
        {
            touches = new List<Touch>(list);
            if (list.Length > 0)
            {
                SetMouse(list[0].position, list[0].phase != TouchPhase.Ended && list[0].phase != TouchPhase.Canceled);
            }
        }

        // --- Unity's getters ---

        public static Vector3 mousePosition { get { return mouseAt; } }
        public static bool GetMouseButton(int button) { return mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key) || key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2 && mouse[key - KeyCode.Mouse0];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key) || key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2 && mouseDown[key - KeyCode.Mouse0];
        }

        public static bool anyKey { get { return keys.Count > 0 || mouse[0] || mouse[1] || mouse[2]; } }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || mouseDown[0] || mouseDown[1] || mouseDown[2]; } }

        // "Mouse X"/"Mouse Y" are the mouse's move this frame times 0.1, as Unity's default.
        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse X" ? (mouseAt.x - mouseAtFrameStart.x) * 0.1f : axisName == "Mouse Y" ? (mouseAt.y - mouseAtFrameStart.y) * 0.1f : 0f;
        }

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                mouseDown[i] = mouseUp[i] = false;
            }
            keysDown.Clear();
            mouseAtFrameStart = mouseAt;
            touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            touches = touches.ConvertAll(t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary });
        }
    }
}
