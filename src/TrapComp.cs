/*
 * Runs a repeating trap cycle in Update. Each cycle restarts the Animation, shows the trap objects
 * during a time window and hides them again. SetTrapActive toggles trapBox and every non-null
 * entry of trapBoxs, and it keeps isShowingTrap in step. Update checks that flag so it switches
 * only when the state changes. Play and Stop start or halt the timer, and Start begins the first
 * cycle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrapComp : MonoBehaviour
{
    public GameObject trapBox;

    [SerializeField] public List<GameObject> trapBoxs = new List<GameObject>();
    public string animName;
    public Animation anim;
    public bool isWork = true;
    public float interval = 10f;
    public float trapTriggerTime = 10f;
    public float trapDuration = 1f;

    private float curTime = 0;
    private bool isShowingTrap = false;


    void Start()
    {
        if (anim == null)

        {
            anim = transform.GetComponent<Animation>();

        }
        Play();
    }
    public void ShowTrap()
    {
        SetTrapActive(true);
    }


    public void HideTrap()
    {
        SetTrapActive(false);
    }

    public void SetTrapActive(bool isActive)
    {
        isShowingTrap = isActive;

        if (trapBox != null)
        {
            trapBox.SetActive(isActive);
        }
        if (trapBoxs != null)
        {

            for (int i = 0; i < trapBoxs.Count; i++)
            {
                var box = trapBoxs[i];
                if (box != null)
                {
                    box.SetActive(isActive);
                }
            }
        }

    }
    public void StopAnim()
    {
        if (anim != null)
        {
            anim.Stop();
        }
    }

    public float PlayAnim(string animName = null, Action endAction = null)
    {
        if (anim != null)
        {
            if (string.IsNullOrEmpty(animName))
            {
                anim.Play();
            }
            else
            {

                anim.Play(animName);
            }
            if (endAction != null)
            {
                // The callback is timed by LeanTween from the clip length, not by the animation,
                // so StopAnim does not cancel it.
                LeanTween.delayedCall(GetAnimlength(animName), endAction);
            }
        }

        // Returns 0 in every case, so callers get no clip length from this method.
        return 0;
    }
    public float GetAnimlength(string animName)
    {

        if (anim != null)
        {
            AnimationClip clip = anim.GetClip(animName);
            if (clip != null)
            {
                return clip.length;
            }
        }

        // With no Animation or no matching clip, this returns 0 and PlayAnim schedules endAction
        // with a zero delay.
        return 0;
    }

    public void Stop()
    {
        isWork = false;
        curTime = 0f;
    }

    public void Play()
    {
        isWork = true;
        curTime = 0f;
        PlayAnim();
    }

    void Update()
    {
        if (isWork == false)
            return;

        curTime += Time.deltaTime;

        // With the defaults, trapTriggerTime 10 plus trapDuration 1 gives 11, which exceeds
        // interval 10, so each cycle lasts 11 s. The trap shows from 10 s to 11 s.
        float totalCycleTime = Mathf.Max(trapTriggerTime + trapDuration, interval);


        if (curTime >= trapTriggerTime && curTime <= trapTriggerTime + trapDuration)
        {
            if (!isShowingTrap)
            {
                ShowTrap();
            }
        }
        else
        {
            if (isShowingTrap)
            {
                HideTrap();
            }
        }


        // At the cycle end the timer restarts and the animation replays. The trap is hidden here
        // as well, because curTime can equal the window's end on this frame.
        if (curTime >= totalCycleTime)
        {
            curTime = 0f;
            PlayAnim();

            if (isShowingTrap)
            {
                HideTrap();
            }
        }
    }
}
