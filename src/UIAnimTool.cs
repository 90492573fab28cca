using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

/// <summary>
/// 动画持续时间单位均为s
/// </summary>
public class UIAnimTool
{
    /// <summary>
    /// 延时显示
    /// </summary>
    /// <param name="obj">目标物体</param>
    /// <param name="delay">可选参数，延时时间，默认0.5s</param>
    /// <returns></returns>
    public static int DelayShow(GObject obj, float delay = 0.5f)
    {
        // Every method that returns an id gives the LeanTween id of the delay, or -1 for a null
        // obj. Cancelling it stops the delay only. A FairyGUI tween that has already started keeps
        // running.
        if(obj == null)
        {
            return -1;
        }
        // Hidden at once so the object does not show during the delay.
        obj.visible = false;
        return LeanTween.delayedCall(delay, () =>
        {
            // The object may be disposed while waiting, so it is checked again inside the
            // callback.
            if (obj != null && !obj.isDisposed)
            {
                obj.visible = true;
            }
        }).uniqueId;
    }

    /// <summary>
    /// 延时放大显示
    /// </summary>
    /// <param name="obj">目标物体</param>
    /// <param name="delay">可选参数，延时时间，默认0.5s</param>
    /// <param name="fromScale">可选参数，起始缩放比例，最好不等于0，默认为0.1</param>
    /// <param name="scaleTime">可选参数，动画时间，默认为0.5s</param>
    /// <param name="ease">可选参数，Ease动画曲线类型，默认为OutBack</param>
    /// <returns></returns>
    public static int DelayScaleShow(GObject obj, float delay = 0.5f, float fromScale = 0.1f, float scaleTime = 0.5f, EaseType ease = EaseType.BackOut)
    {
        if (obj == null)
        {
            return -1;
        }
        obj.visible = false;
        return LeanTween.delayedCall(delay, () =>
        {
            if(obj != null && !obj.isDisposed)
            {
                obj.visible = true;
                // Scale is set in the same frame as visible, so no frame is drawn at full size.
                obj.scale = Vector2.one * fromScale;
                obj.TweenScale(Vector2.one, scaleTime).SetEase(ease);
            }
        }).uniqueId;
    }

    /// <summary>
    /// 延时淡入显示
    /// </summary>
    /// <param name="obj">目标物体</param>
    /// <param name="delay">可选参数，延时时间，默认0.5s</param>
    /// <param name="fromAlpha">可选参数，起始透明度(0~1)，最好不等于0，因为会自动调用visible=true，默认为0.1f</param>
    /// <param name="time">可选参数，动画时间，默认为0.5s</param>
    /// <param name="ease">可选参数，Ease动画曲线类型，默认为linear（线性）</param>
    /// <returns></returns>
    public static int DelayFadeShow(GObject obj, float delay = 0.5f, float fromAlpha = 0.1f, float time = 0.5f, EaseType ease = EaseType.Linear)
    {
        if (obj == null)
        {
            return -1;
        }
        obj.visible = false;
        return LeanTween.delayedCall(delay, () =>
        {
            if (obj != null && !obj.isDisposed)
            {
                obj.visible = true;
                // Alpha is reset before the fade, so each show starts from fromAlpha whatever
                // alpha was left before.
                obj.alpha = fromAlpha;
                obj.TweenFade(1f, time).SetEase(ease);
            }
        }).uniqueId;
    }

    /// <summary>
    /// 延时放大淡入显示
    /// </summary>
    /// <param name="obj">目标物体</param>
    /// <param name="delay">可选参数，延时时间，默认1s</param>
    /// <param name="fromScale">可选参数，起始缩放比例，最好不等于0，默认为0.1f</param>
    /// <param name="scaleTime">可选参数，缩放动画时间，默认为0.5s</param>
    /// <param name="scaleEase">可选参数，Ease缩放动画曲线类型，默认为OutBack</param>
    /// <param name="fromAlpha">可选参数，起始透明度(0~1)，最好不等于0，因为会自动调用visible=true，默认为0.1f</param>
    /// <param name="fadeTime">可选参数，淡入动画时间，默认为0.15s</param>
    /// <param name="fadeEase">可选参数，Ease淡入动画曲线类型，默认为linear（线性）</param>
    /// <returns></returns>
    public static int DelayScaleFadeShow(GObject obj, float delay = 1f, float fromScale = 0.1f, float scaleTime = 0.5f, EaseType scaleEase = EaseType.BackOut,
        float fromAlpha = 0.1f, float fadeTime = 0.15f, EaseType fadeEase = EaseType.Linear)
    {
        if (obj == null)
        {
            return -1;
        }
        obj.visible = false;
        return LeanTween.delayedCall(delay, () =>
         {
             if (obj != null && !obj.isDisposed)
             {
                 obj.visible = true;
                 obj.scale = Vector2.one * fromScale;
                 // Scale and fade run in parallel. With the defaults the 0.15s fade ends well
                 // before the 0.5s scale.
                 obj.TweenScale(Vector2.one, scaleTime).SetEase(scaleEase);
                 obj.alpha = fromAlpha;
                 obj.TweenFade(1, fadeTime).SetEase(fadeEase);
             }
         }).uniqueId;
    }

    /// <summary>
    /// 延时缩小淡出隐藏
    /// </summary>
    /// <param name="obj">目标物体</param>
    /// <param name="delay">可选参数，延时时间，默认1s</param>
    /// <param name="toScale">可选参数，结束缩放比例，默认为0.1f</param>
    /// <param name="scaleTime">可选参数，缩放动画时间，默认为0.3s</param>
    /// <param name="scaleEase">可选参数，Ease缩放动画曲线类型，默认为linear（线性）</param>
    /// <param name="toAlpha">可选参数，结束透明度(0~1)，最好等于0，因为会自动调用visible=false，默认为0f</param>
    /// <param name="fadeEase">可选参数，Ease淡入动画曲线类型，默认为linear（线性）</param>
    /// <returns></returns>
    public static int DelayScaleFadeHide(GObject obj, float delay = 1f, float toScale = 0.1f, float scaleTime = 0.3f, EaseType scaleEase = EaseType.Linear,
        float toAlpha = 0, EaseType fadeEase = EaseType.Linear)
    {
        if (obj == null)
        {
            return -1;
        }
        // Unlike the show methods, the object stays visible through the delay and the shrink.
        return LeanTween.delayedCall(delay, () =>
        {
            if (obj != null && !obj.isDisposed)
            {
                Vector3 startScale = obj.scale;
                float startAlpha = obj.alpha;
                // Scale and fade run in parallel over scaleTime. On completion the object is
                // hidden and its start scale and alpha are restored, so a later show begins from
                // its normal state.
                obj.TweenFade(toAlpha, scaleTime).SetEase(fadeEase);
                obj.TweenScale(Vector2.one * toScale, scaleTime).SetEase(scaleEase).OnComplete(()=>
                {
                    obj.visible = false;
                    obj.scale = startScale;
                    obj.alpha = startAlpha;
                });
            }
        }).uniqueId;
    }

    /// <summary>
    /// 橡皮筋效果的动画
    /// </summary>
    /// <param name="obj">目标物体</param>
    /// <param name="min">最小缩放值</param>
    /// <param name="time1">缩小动画时间</param>
    /// <param name="max">最大缩放值</param>
    /// <param name="time2">放大动画时间</param>
    /// <param name="time3">还原动画时间</param>
    public static void DoRubberAnim(GObject obj,
        TapAnim anim = TapAnim.scale,
        float min = 0.95f , float time1 = 0.1f, float max = 1.05f, float time2 = 0.1f,float time3 = 0.05f,
        GTweenCallback animCmp = null
        )
    {
        if (obj == null)
        {
            return;
        }
        // Three chained steps: shrink to min, grow to max, settle back to 1. With the defaults
        // that is 0.25s. animCmp runs only after the last step.
        obj.TweenScale(Vector2.one * min, time1).OnComplete(()=>
        {
            obj.TweenScale(Vector2.one * max, time2).OnComplete(()=>
            {
                if (animCmp != null)
                {
                    obj.TweenScale(Vector2.one, time3).OnComplete(animCmp);
                }
                else
                {
                    obj.TweenScale(Vector2.one, time3);
                }
            });
        });
    }
    /// <summary>
    /// 缩放显示
    /// </summary>
    /// <param name="obj">目标物体</param>
    /// <param name="fromScale">可选参数，起始缩放比例，最好不等于0，默认为0.1f</param>
    /// <param name="scaleTime">可选参数，动画时间，默认为0.5s</param>
    /// <param name="ease">可选参数，Ease动画曲线类型，默认为OutBack</param>
    public static void ScaleShow(GObject obj, float fromScale = 0.1f, float scaleTime = 0.5f, EaseType ease = EaseType.BackOut)
    {
        if (obj == null)
        {
            return;
        }
        // No delay and no change to visibility.
        obj.scale = Vector2.one * fromScale;
        obj.TweenScale(Vector2.one, scaleTime).SetEase(ease);
    }
}
