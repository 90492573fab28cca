using System;
using FairyGUI;
using UnityEngine;

/// <summary>
/// FairyGUI helpers the windows call as extensions: buttons with a tap animation, and moves of UI
/// objects by LeanTween (tied to the object's GameObject, so LeanTween.cancel on it stops them).
/// </summary>
public static class FGUIExtension
{
    /// <summary>
    /// On click, plays the rubber animation (shrink to min in time1, grow to max in time2, settle)
    /// and runs the callback.
    /// </summary>
    public static void Set(this GButton btn, EventCallback0 callback, TapAnim anim, float min, float time1, float max, float time2)
    {
        btn.onClick.Set(() =>
        {
            UIAnimTool.DoRubberAnim(btn, anim, min, time1, max, time2);
            callback();
        });
    }

    /// <summary>
    /// Moves the object in a straight line from from to to in time seconds.
    /// </summary>
    public static void MoveFGUIObj(this GObject obj, Vector2 from, Vector2 to, float time, LeanTweenType ease, Action onCmp)
    {
        obj.xy = from;
        LeanTween.value(obj.displayObject.gameObject, 0f, 1f, time).setEase(ease).setOnUpdate((float t) =>
        {
            obj.xy = Vector2.Lerp(from, to, t);
        }).setOnComplete(onCmp);
    }

    /// <summary>
    /// Moves the object from where it is to to along a curve (up or down first, then across) at
    /// speed pixels per second. onMoveTime gets the time that the move takes before it starts.
    /// </summary>
    public static void MoveFGUIBezier(this GObject obj, Vector2 to, float speed, LeanTweenType ease, Action onCmp, Action<float> onMoveTime = null)
    {
        Vector2 from = obj.xy;
        Vector2 control = new Vector2(from.x, to.y);
        float time = Vector2.Distance(from, to) / speed;
        if (onMoveTime != null)
        {
            onMoveTime(time);
        }
        LeanTween.value(obj.displayObject.gameObject, 0f, 1f, time).setEase(ease).setOnUpdate((float t) =>
        {
            float u = 1f - t;
            obj.xy = from * (u * u) + control * (2f * u * t) + to * (t * t);
        }).setOnComplete(onCmp);
    }
}
