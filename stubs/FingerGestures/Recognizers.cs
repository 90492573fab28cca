// Stand-in for FingerGestures' recognizers, detectors, gestures and ScreenRaycaster: MonoBehaviours that poll the fingers in Update and raise their C# events.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ContinuousGesturePhase
{
    None, Started, Updated, Ended
}

public class Gesture
{
    public Vector2 Position;
    public Vector2 StartPosition;
}

public class DragGesture : Gesture
{
    public ContinuousGesturePhase Phase;
    public Vector2 DeltaMove;
}

public class PinchGesture : Gesture
{
    public ContinuousGesturePhase Phase;
    /// <summary>Distance between the two fingers and its change since the last event, in pixels.</summary>
    public float Gap, Delta;
}

public class TapGesture : Gesture
{
}

public class LongPressGesture : Gesture
{
}

public class FingerUpEvent : Gesture
{
    public float TimeHeldDown;
}

public class FingerDownEvent : Gesture
{
}

/// <summary>Gestures are raised through OnGesture only: UseSendMessage and IsExclusive are kept, no message is sent.</summary>
public abstract class GestureRecognizer<T> : MonoBehaviour where T : Gesture, new()
{
    public int RequiredFingerCount = 1;
    public float MoveTolerance = 0.5f;
    public DistanceUnit DistanceUnit = DistanceUnit.Centimeters;
    public bool UseSendMessage = true;
    public bool IsExclusive;
    public event Action<T> OnGesture;

    // Made at the first Update, so an Instantiate copy of a (never updated) prefab gets its own.
    protected T gesture;

    public void Update()
    {
        if (gesture == null) gesture = new T();
        FingerGestures.Poll();
        Recognize(FingerGestures.Touching());
    }

    private protected abstract void Recognize(List<FingerGestures.Finger> touching);

    protected float Tolerance
    {
        get { return FingerGestures.ToPixels(MoveTolerance, DistanceUnit); }
    }

    protected void Raise()
    {
        if (OnGesture != null) OnGesture(gesture);
    }

    private protected static Vector2 Center(List<FingerGestures.Finger> fingers, bool start)
    {
        Vector2 sum = Vector2.zero;
        foreach (FingerGestures.Finger f in fingers)
        {
            sum += start ? f.StartPosition : f.Position;
        }
        return sum / fingers.Count;
    }
}

/// <summary>Started once the fingers move MoveTolerance from where they went down, Updated every frame while they stay down, Ended when the finger count changes.</summary>
public class DragRecognizer : GestureRecognizer<DragGesture>
{
    public DragRecognizer()
    {
        MoveTolerance = 0.25f;
    }

    private protected override void Recognize(List<FingerGestures.Finger> touching)
    {
        bool active = gesture.Phase == ContinuousGesturePhase.Started || gesture.Phase == ContinuousGesturePhase.Updated;
        if (touching.Count != RequiredFingerCount)
        {
            if (active)
            {
                gesture.DeltaMove = Vector2.zero;
                gesture.Phase = ContinuousGesturePhase.Ended;
                Raise();
            }
            return;
        }
        Vector2 pos = Center(touching, false);
        if (!active)
        {
            Vector2 start = Center(touching, true);
            if (Vector2.Distance(pos, start) >= Tolerance)
            {
                gesture.StartPosition = start;
                gesture.Position = pos;
                gesture.DeltaMove = pos - start;
                gesture.Phase = ContinuousGesturePhase.Started;
                Raise();
            }
            return;
        }
        gesture.DeltaMove = pos - gesture.Position;
        gesture.Position = pos;
        gesture.Phase = ContinuousGesturePhase.Updated;
        Raise();
    }
}

/// <summary>Two fingers: Started when their gap changes by MoveTolerance, Updated as it changes, Ended when one lifts.</summary>
public class PinchRecognizer : GestureRecognizer<PinchGesture>
{
    public PinchRecognizer()
    {
        RequiredFingerCount = 2;
        MoveTolerance = 0.25f;
    }

    private protected override void Recognize(List<FingerGestures.Finger> touching)
    {
        bool active = gesture.Phase == ContinuousGesturePhase.Started || gesture.Phase == ContinuousGesturePhase.Updated;
        if (touching.Count != 2)
        {
            if (active)
            {
                gesture.Delta = 0f;
                gesture.Phase = ContinuousGesturePhase.Ended;
                Raise();
            }
            return;
        }
        float gap = Vector2.Distance(touching[0].Position, touching[1].Position);
        gesture.Position = Center(touching, false);
        if (!active)
        {
            float startGap = Vector2.Distance(touching[0].StartPosition, touching[1].StartPosition);
            if (Math.Abs(gap - startGap) >= Tolerance)
            {
                gesture.StartPosition = Center(touching, true);
                gesture.Delta = gap - startGap;
                gesture.Gap = gap;
                gesture.Phase = ContinuousGesturePhase.Started;
                Raise();
            }
            return;
        }
        gesture.Delta = gap - gesture.Gap;
        gesture.Gap = gap;
        if (gesture.Delta != 0f)
        {
            gesture.Phase = ContinuousGesturePhase.Updated;
            Raise();
        }
    }
}

/// <summary>A finger lifted within MaxDuration (0: any time) without moving MoveTolerance away; single taps by RequiredFingerCount fingers at most, so MaxDelayBetweenTaps is only kept.</summary>
public class TapRecognizer : GestureRecognizer<TapGesture>
{
    public float MaxDuration;
    public float MaxDelayBetweenTaps = 0.5f;

    private protected override void Recognize(List<FingerGestures.Finger> touching)
    {
        foreach (FingerGestures.Finger f in FingerGestures.Fingers)
        {
            if (f.WasDown && !f.IsDown && f.MaxDistance <= Tolerance && f.MaxTouching <= RequiredFingerCount
                && (MaxDuration <= 0f || Time.time - f.StartTime <= MaxDuration))
            {
                gesture.StartPosition = f.StartPosition;
                gesture.Position = f.Position;
                Raise();
            }
        }
    }
}

/// <summary>A finger held for Duration seconds, RequiredFingerCount fingers down, without moving MoveTolerance away; raised once a press.</summary>
public class LongPressRecognizer : GestureRecognizer<LongPressGesture>
{
    public float Duration = 1f;
    HashSet<FingerGestures.Finger> raised;

    private protected override void Recognize(List<FingerGestures.Finger> touching)
    {
        if (raised == null) raised = new HashSet<FingerGestures.Finger>();
        raised.RemoveWhere(f => !touching.Contains(f));
        foreach (FingerGestures.Finger f in touching)
        {
            if (!raised.Contains(f) && touching.Count == RequiredFingerCount && f.MaxDistance <= Tolerance && Time.time - f.StartTime >= Duration)
            {
                raised.Add(f);
                gesture.StartPosition = f.StartPosition;
                gesture.Position = f.Position;
                Raise();
            }
        }
    }
}

/// <summary>Raises OnFingerDown for each finger that touches this frame.</summary>
public class FingerDownDetector : MonoBehaviour
{
    public bool UseSendMessage = true;
    public event Action<FingerDownEvent> OnFingerDown;

    public void Update()
    {
        FingerGestures.Poll();
        foreach (FingerGestures.Finger f in FingerGestures.Fingers.ToArray())
        {
            if (f.IsDown && !f.WasDown && OnFingerDown != null)
            {
                OnFingerDown(new FingerDownEvent { Position = f.Position, StartPosition = f.StartPosition });
            }
        }
    }
}

/// <summary>Raises OnFingerUp for each finger that lifts this frame.</summary>
public class FingerUpDetector : MonoBehaviour
{
    public bool UseSendMessage = true;
    public event Action<FingerUpEvent> OnFingerUp;

    public void Update()
    {
        FingerGestures.Poll();
        foreach (FingerGestures.Finger f in FingerGestures.Fingers.ToArray())
        {
            if (f.WasDown && !f.IsDown && OnFingerUp != null)
            {
                OnFingerUp(new FingerUpEvent { Position = f.Position, StartPosition = f.StartPosition, TimeHeldDown = Time.time - f.StartTime });
            }
        }
    }
}

/// <summary>Holds the cameras that FingerGestures would raycast through; src reads no selection from it.</summary>
public class ScreenRaycaster : MonoBehaviour
{
    public Camera[] Cameras;
}
