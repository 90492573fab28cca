// Stand-in for FingerGestures: fingers read from UnityEngine.Input (touches, else the left mouse button) once a frame, GlobalTouchFilter, DistanceUnit, Centimeters.
using System.Collections.Generic;
using UnityEngine;

public enum DistanceUnit
{
    Pixels, Inches, Centimeters
}

public static class FingerGestures
{
    public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

    /// <summary>Asked every frame for each touching finger; false makes the finger count as lifted.</summary>
    public static GlobalTouchFilterDelegate GlobalTouchFilter;

    /// <summary>Screen density used for distances in centimetres (a 750 x 1334 phone screen).</summary>
    internal const float ScreenDPI = 326f;

    internal class Finger
    {
        public int Index;
        public bool IsDown, WasDown;
        public Vector2 Position, StartPosition;
        public float StartTime, MaxDistance;
        /// <summary>Most fingers touching at once during this finger's press.</summary>
        public int MaxTouching;
    }

    /// <summary>Fingers that touch now or lifted this frame, by finger id.</summary>
    internal static readonly List<Finger> Fingers = new List<Finger>();
    static int polledFrame = -1;

    internal static void Poll()
    {
        if (polledFrame == Time.frameCount)
        {
            return;
        }
        polledFrame = Time.frameCount;
        Dictionary<int, Vector2> down = new Dictionary<int, Vector2>();
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                {
                    down[touch.fingerId] = touch.position;
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            Vector3 mouse = Input.mousePosition;
            down[0] = new Vector2(mouse.x, mouse.y);
        }
        foreach (KeyValuePair<int, Vector2> pair in new Dictionary<int, Vector2>(down))
        {
            if (GlobalTouchFilter != null && !GlobalTouchFilter(pair.Key, pair.Value))
            {
                down.Remove(pair.Key);
            }
        }
        Fingers.RemoveAll(f => !f.IsDown);
        foreach (Finger f in Fingers)
        {
            f.WasDown = true;
            f.IsDown = down.TryGetValue(f.Index, out Vector2 pos);
            if (f.IsDown)
            {
                f.Position = pos;
                f.MaxDistance = System.Math.Max(f.MaxDistance, Vector2.Distance(pos, f.StartPosition));
            }
            down.Remove(f.Index);
        }
        foreach (KeyValuePair<int, Vector2> pair in down)
        {
            Fingers.Add(new Finger { Index = pair.Key, IsDown = true, Position = pair.Value, StartPosition = pair.Value, StartTime = Time.time });
        }
        Fingers.Sort((a, b) => a.Index.CompareTo(b.Index));
        int touching = Touching().Count;
        foreach (Finger f in Fingers)
        {
            if (f.IsDown) f.MaxTouching = System.Math.Max(f.MaxTouching, touching);
        }
    }

    internal static List<Finger> Touching()
    {
        return Fingers.FindAll(f => f.IsDown);
    }

    internal static float ToPixels(float distance, DistanceUnit unit)
    {
        if (unit == DistanceUnit.Pixels) return distance;
        return unit == DistanceUnit.Inches ? distance * ScreenDPI : distance * ScreenDPI / 2.54f;
    }

    /// <summary>A screen distance in pixels, in centimetres.</summary>
    public static Vector2 Centimeters(this Vector2 pixels)
    {
        return pixels * (2.54f / ScreenDPI);
    }
}
