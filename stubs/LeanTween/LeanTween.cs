// Stand-in for LeanTween (LeanTween, LTDescr, LeanTweenType and the LeanTweenExtension Lean* extensions): time-based tweens on scaled time, ticked by EngineLoop.LateTick.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    /// <summary>
    /// Only these nine ease types exist here, against the many in LeanTween's LeanTweenType, and
    /// Ease treats linear, and any value it has no case for, as plain linear time.
    /// </summary>
    linear, easeOutQuad, easeInQuad, easeInCubic, easeOutCubic,
    easeInQuart, easeOutCirc, easeOutBack, easeShake
}

public class LTDescr
{
    public int uniqueId;
    public int id { get { return uniqueId; } }

    internal GameObject target;
    internal Transform trans;
    internal float time, delay, passed;
    internal int loopCount, loopsDone, bornFrame;
    internal bool started, removed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action start;
    internal Action<float> apply;
    internal Action<float> onUpdate;
    internal Action onComplete;
    internal Action<object> onCompleteObject;
    internal object onCompleteParam;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setEaseOutBack() { return setEase(LeanTweenType.easeOutBack); }
    public LTDescr setEaseInQuart() { return setEase(LeanTweenType.easeInQuart); }
    public LTDescr setEaseShake() { return setEase(LeanTweenType.easeShake); }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }

    /// <summary>-1 loops forever; n plays the tween n times from its start (clamp).</summary>
    public LTDescr setLoopCount(int loopCount) { this.loopCount = loopCount; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam = null)
    {
        onCompleteObject = onComplete;
        this.onCompleteParam = onCompleteParam;
        return this;
    }
}

public class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;

    static LeanTween()
    {
        // Tweens advance on EngineLoop.LateTick here, whereas LeanTween in Unity steps them from
        // the Update of a hidden GameObject that it creates.
        EngineLoop.LateTick += Tick;
    }

    /// <summary>Unity's LeanTween sizes its pool here; this list grows as needed.</summary>
    public static void init(int maxSimultaneousTweens)
    {
    }

    static LTDescr Add(GameObject go, float time)
    {
        LTDescr d = new LTDescr();
        d.uniqueId = ++lastId;
        d.target = go;
        d.trans = (object)go == null ? null : go.transform;
        d.time = time;
        d.bornFrame = Time.frameCount;
        tweens.Add(d);
        return d;
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return delayedCall(null, delayTime, callback);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(gameObject, delayTime).setOnComplete(callback);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action<object> callback)
    {
        return Add(gameObject, delayTime).setOnComplete(callback);
    }

    public static LTDescr value(float from, float to, float time)
    {
        return value(null, from, to, time);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.apply = e => { if (d.onUpdate != null) d.onUpdate(from + (to - from) * e); };
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, time);
        Vector3 from = Vector3.zero;
        d.start = () => from = d.trans.position;
        d.apply = e => d.trans.position = from + (to - from) * e;
        return d;
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, time);
        Vector3 from = Vector3.zero;
        d.start = () => from = d.trans.localPosition;
        d.apply = e => d.trans.localPosition = from + (to - from) * e;
        return d;
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        float from = 0f;
        d.start = () => from = d.trans.position.y;
        d.apply = e => { Vector3 p = d.trans.position; p.y = from + (to - from) * e; d.trans.position = p; };
        return d;
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        float from = 0f;
        d.start = () => from = d.trans.localPosition.y;
        d.apply = e => { Vector3 p = d.trans.localPosition; p.y = from + (to - from) * e; d.trans.localPosition = p; };
        return d;
    }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        float from = 0f;
        d.start = () => from = d.trans.localPosition.z;
        d.apply = e => { Vector3 p = d.trans.localPosition; p.z = from + (to - from) * e; d.trans.localPosition = p; };
        return d;
    }

    /// <summary>Each euler angle turns the short way round to its target.</summary>
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, time);
        Vector3 from = Vector3.zero;
        d.start = () =>
        {
            from = d.trans.eulerAngles;
            to = new Vector3(Closest(from.x, to.x), Closest(from.y, to.y), Closest(from.z, to.z));
        };
        d.apply = e => d.trans.eulerAngles = from + (to - from) * e;
        return d;
    }

    public static LTDescr rotateX(GameObject gameObject, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        float from = 0f;
        d.start = () => { from = d.trans.eulerAngles.x; to = Closest(from, to); };
        d.apply = e => { Vector3 r = d.trans.eulerAngles; r.x = from + (to - from) * e; d.trans.eulerAngles = r; };
        return d;
    }

    /// <summary>Turns by add degrees about the object's own axis.</summary>
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        LTDescr d = Add(gameObject, time);
        Quaternion from = Quaternion.identity;
        d.start = () => from = d.trans.localRotation;
        d.apply = e => d.trans.localRotation = from * Quaternion.AngleAxis(add * e, axis);
        return d;
    }

    public static void cancel(int uniqueId)
    {
        for (int i = 0; i < tweens.Count; i++)
        {
            if (tweens[i].uniqueId == uniqueId)
            {
                tweens[i].removed = true;
                tweens.RemoveAt(i);
                return;
            }
        }
    }

    public static void cancel(GameObject gameObject)
    {
        if ((object)gameObject == null)
        {
            return;
        }
        tweens.RemoveAll(d => d.removed = d.removed || ReferenceEquals(d.target, gameObject));
    }

    static float Closest(float from, float to)
    {
        return from + ((to - from) % 360f + 540f) % 360f - 180f;
    }

    static void Tick(float unusedDeltaTime)
    {
        float dt = Time.deltaTime;
        int frame = Time.frameCount;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.removed || d.bornFrame == frame)
            {
                continue;
            }
            // A tween whose object was destroyed stops without calling back.
            if ((object)d.target != null && d.target == null)
            {
                cancel(d.uniqueId);
                continue;
            }
            d.passed += dt;
            if (d.passed < d.delay)
            {
                continue;
            }
            if (!d.started)
            {
                d.started = true;
                if (d.start != null) d.start();
            }
            float t = d.time > 0f ? (d.passed - d.delay) / d.time : 1f;
            bool end = t >= 1f - 1e-5f;
            if (d.apply != null) d.apply(Ease(d.ease, end ? 1f : t));
            if (!end || d.removed)
            {
                continue;
            }
            if (d.loopCount < 0 || ++d.loopsDone < d.loopCount)
            {
                d.passed = d.time > 0f ? d.passed - d.time : d.delay;
                continue;
            }
            cancel(d.uniqueId);
            if (d.onComplete != null) d.onComplete();
            if (d.onCompleteObject != null) d.onCompleteObject(d.onCompleteParam);
        }
    }

    /// <summary>Maps time 0..1 to progress; back and shake leave 0..1, shake ends where it began.</summary>
    internal static float Ease(LeanTweenType type, float t)
    {
        float u = 1f - t;
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return 1f - u * u;
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1f - u * u * u;
            case LeanTweenType.easeInQuart: return t * t * t * t;
            case LeanTweenType.easeOutCirc: return MathF.Sqrt(1f - u * u);
            case LeanTweenType.easeOutBack: return 1f + 2.70158f * -u * u * u + 1.70158f * u * u;
            case LeanTweenType.easeShake: return MathF.Sin(t * 2f * MathF.PI) * u;
            default: return t;
        }
    }
}

/// <summary>The Lean* extensions that src calls through `LeanTweenExtension`.</summary>
public static class LeanTweenExtension
{
    public static LTDescr LeanMove(this GameObject gameObject, Vector3 to, float time)
    {
        return LeanTween.move(gameObject, to, time);
    }

    public static LTDescr LeanMove(this Transform transform, Vector3 to, float time)
    {
        return LeanTween.move(transform.gameObject, to, time);
    }

    public static LTDescr LeanMoveLocal(this Transform transform, Vector3 to, float time)
    {
        return LeanTween.moveLocal(transform.gameObject, to, time);
    }

    public static LTDescr LeanMoveLocalZ(this GameObject gameObject, float to, float time)
    {
        return LeanTween.moveLocalZ(gameObject, to, time);
    }

    public static LTDescr LeanMoveLocalZ(this Transform transform, float to, float time)
    {
        return LeanTween.moveLocalZ(transform.gameObject, to, time);
    }

    public static LTDescr LeanRotateAroundLocal(this GameObject gameObject, Vector3 axis, float add, float time)
    {
        return LeanTween.rotateAroundLocal(gameObject, axis, add, time);
    }

    public static LTDescr LeanRotateAroundLocal(this Transform transform, Vector3 axis, float add, float time)
    {
        return LeanTween.rotateAroundLocal(transform.gameObject, axis, add, time);
    }
}
