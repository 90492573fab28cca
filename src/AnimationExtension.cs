using UnityEngine;
using UnityEngine.Animations;
using System;
using UnityEngine.Playables;

public static class AnimationExtension
{
    /// <summary>
    /// Plays an animation on an Animation component.
    /// Why "PlayAnim": 'Play' is already used.
    /// </summary>
    /// <param name="name">Name of the animation.</param>
    /// <param name="fade">Fade time.</param>
    /// <param name="isRewind">Sets the animation time to 0.</param>
    /// <param name="speed">Speed of the animation.</param>
    public static void PlayAnim(this Animation anim, string name, float fade = 0.3f, bool isRewind = false, float speed = 1.0f)
    {
        if (anim == null)
            return;
        if (isRewind)
            anim.Rewind();
        // Cross-fades only when the clip isn't already playing, so repeated calls don't restart
        // it; speed is still applied on every call.
        if (!anim.IsPlaying(name))
            anim.CrossFade(name, fade);
        anim[name].speed = speed;
    }

    /// <summary>
    /// Sets an animation's wrap mode.
    /// Default: WrapMode.Once
    /// </summary>
    /// <param name="name">Name of the animation.</param>
    /// <param name="mode">Wrap mode.</param>
    public static void SetMode(this Animation anim, string name, WrapMode mode = WrapMode.Once)
    {
        if (anim == null)
            return;
        anim[name].wrapMode = mode;
    }

    public static int PlayAnim(this Animation anim, string name, Action action, float loopDelay = 0.0f, float endFade = 0.3f, float fade = 0.3f, bool isRewind = false, float speed = 1.0f)
    {
        if (anim == null)
            return -1;
        anim.PlayAnim(name, fade, isRewind, speed);

        if (action == null)
            return -1;

        var clip = anim.GetClip(name);
        // A missing clip falls back to one second.
        var length = clip != null ? clip.length : 1.0f;

        if (clip.wrapMode == WrapMode.Loop && loopDelay > 0.01f)
            length = loopDelay;

        // Remaining delay: for example, a 2 s clip with normalizedTime 0 and endFade 0.3 gives 1.7
        // s, and with normalizedTime 0.5 it gives 0.7 s.
        length = length * (1.0f - anim[name].normalizedTime) - endFade;
        // A negative delay is clamped so the callback fires at once. The returned id identifies
        // the LeanTween call, and -1 means nothing was scheduled.
        return LeanTween.delayedCall(Mathf.Max(0.0f, length), action).uniqueId;
    }

    public static float GetAnimlength(this Animation anim, string name)
    {
        if (anim != null)
        {
            var clip = anim.GetClip(name);
            if (clip != null)
                return clip.length;
        }
        return 0;
    }

    public static void SetNormalizedTime(this Animation anim, string name, float normalizedTime = 0.0f)
    {
        if (anim == null) return;
        anim.Play(name);
        anim[name].normalizedTime = normalizedTime;
        // Sample applies the pose at that time before Stop, so the object holds that pose.
        anim.Sample();
        Debug.LogError("is stop:" + name);
        anim.Stop();

    }

    public static void SetCurAniSpeed(this Animation anim, float speed)
    {
        // Only the first playing state found gets the new speed.
        foreach (AnimationState state in anim)
        {
            if (anim.IsPlaying(state.name))
            {
                state.speed = speed;
                break;
            }
        }
    }

    public static void PlayAnim(this Animator ani, string name, int layer=-1, float speed = 1f, float normalizedTime=0f)
    {
        ani.Play(name, layer, normalizedTime);
        // Animator.speed scales every layer, not just the one played.
        ani.speed = speed;

    }
}
