using System;
using UnityEngine;

/// <summary>
/// The project's timers and tweens on top of LeanTween. Each returns the LeanTween id, so
/// LeanTween.cancel(id) stops it, and those on a GameObject also stop with LeanTween.cancel(gameObject)
/// or when the object is destroyed. A loop ends when its callback returns false.
/// </summary>
public static class LeanTweenExt
{
    /// <summary>
    /// Calls callback every interval seconds (first at once when callNow) while it returns true.
    /// Returns -1 when the first call already ends the loop.
    /// </summary>
    public static int LoopCall(this GameObject go, float interval, Func<bool> callback, bool callNow = false)
    {
        if (callNow && !callback())
        {
            return -1;
        }
        float passed = 0f;
        return EveryFrame(LeanTween.value(go, 0f, 1f, interval), () =>
        {
            passed += Time.deltaTime;
            if (passed < interval)
            {
                return true;
            }
            passed -= interval;
            return callback();
        });
    }

    /// <summary>
    /// Calls callback every frames frames while it returns true.
    /// </summary>
    public static int RepeatCall(GameObject go, int frames, Func<bool> callback)
    {
        int count = 0;
        return EveryFrame(LeanTween.value(go, 0f, 1f, 1f), () =>
        {
            if (++count < frames)
            {
                return true;
            }
            count = 0;
            return callback();
        });
    }

    /// <summary>
    /// Calls callback once, frames frames from now.
    /// </summary>
    public static int WaitForFrameCall(int frames, Action callback)
    {
        int count = 0;
        return EveryFrame(LeanTween.value(0f, 1f, 1f), () =>
        {
            if (++count < frames)
            {
                return true;
            }
            callback();
            return false;
        });
    }

    public static LTDescr delayedCall(GameObject go, float delay, Action<object> callback)
    {
        return LeanTween.delayedCall(go, delay, callback);
    }

    /// <summary>
    /// Tweens 0 to 1 over time with ease on the target's GameObject, passing each value to onUpdate.
    /// When cancel returns true the move stops there, without onCmp.
    /// </summary>
    public static int MoveBody(Transform target, float time, Action<float> onUpdate, Func<bool> cancel, Action onCmp, LeanTweenType ease)
    {
        LTDescr tween = LeanTween.value(target.gameObject, 0f, 1f, time).setEase(ease);
        int id = tween.uniqueId;
        tween.setOnUpdate((float val) =>
        {
            if (cancel != null && cancel())
            {
                LeanTween.cancel(id);
                return;
            }
            onUpdate(val);
        }).setOnComplete(onCmp);
        return id;
    }

    /// <summary>
    /// Tweens from to to over time, passing the value to onUpdate at the start and then once every
    /// interval seconds (every frame when interval is 0 or less), then runs onCmp.
    /// </summary>
    public static int Value(float from, float to, float time, float interval, Action<float> onUpdate, Action onCmp)
    {
        float passed = interval;
        return LeanTween.value(from, to, time).setOnUpdate((float val) =>
        {
            passed += Time.deltaTime;
            if (passed >= interval)
            {
                passed = 0f;
                onUpdate(val);
            }
        }).setOnComplete(onCmp).uniqueId;
    }

    public static void LeanSetPosX(this Transform transform, float x)
    {
        Vector3 pos = transform.position;
        pos.x = x;
        transform.position = pos;
    }

    // Runs tick once a frame on a tween that loops forever, until tick returns false.
    private static int EveryFrame(LTDescr tween, Func<bool> tick)
    {
        int id = tween.uniqueId;
        tween.setLoopCount(-1).setOnUpdate((float val) =>
        {
            if (!tick())
            {
                LeanTween.cancel(id);
            }
        });
        return id;
    }
}
