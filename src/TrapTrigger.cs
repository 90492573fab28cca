/*
 * Opens and closes a trap when a matching object enters its collider. A matching object is one
 * whose DataComponent id equals triggerId or appears in triggerList. Open and Close set isOn, play
 * the animations, run the registered callbacks and swap which object groups are active. Each Open
 * restarts a cooldown that Update counts down, and a closed trap can be reopened by contact only
 * after that cooldown has run out. When autoCloseTime is set, Open also schedules a LeanTween
 * auto-close. When triggerMaxCount is positive, each Open uses up one of a limited number of
 * opens. isWork gates both contact handling and the cooldown.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapTrigger : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> trapBoxs = new();
    [Tooltip("机关触发时，需要关闭的对象")]
    [SerializeField]
    public List<GameObject> trapCloseBoxs = new();
    /// <summary>
    /// A positive value limits how many opens are counted; at 0 or the default -1, OnTriggerEnter
    /// never checks the count, so contact is unlimited.
    /// </summary>
    public int triggerMaxCount = -1;
    public bool isWork = true;
    public int triggerId = 100;
    public List<int> triggerList = new List<int>();
    public List<GameObject> onceTrapBoxs = new();
    private int remainCount;
    /// <summary>
    /// Seconds after each Open during which contact cannot reopen a closed trap; curTime holds the
    /// remaining time.
    /// </summary>
    public float interval = 10;
    /// <summary>
    /// When above 0, each Open schedules a close this many seconds later.
    /// </summary>
    public float autoCloseTime;
    public bool isOn = true;
    public Collider trigger;
    public GameObject onceTrapBox;
    public GameObject trapBox;
    public GameObject trapCloseBox;
    public string openAnimName;
    public string closeAnimName;
    public Animation openAnim;
    public Animation closeAnim;
    public Animation ctrAnim;
    private float curTime;

    private System.Action openAction;
    private System.Action closeAction;
    /// <summary>
    /// LeanTween id of the pending auto-close call, 0 when none is pending.
    /// </summary>
    int timer;
    // Start is called before the first frame update
    public virtual void Start()
    {
        if (ctrAnim == null)
        {
            ctrAnim = transform.GetComponent<Animation>();
        }
        // This runs before remainCount is set on the next lines, while remainCount is still 0, so
        // an initial Open uses no count; swapping the calls would spend one at startup.
        SwitchTrap(isOn);
        Play(isWork);
        SetTriggerMaxCount(triggerMaxCount);
    }

    public void SetTriggerMaxCount(int max)
    {
        triggerMaxCount = max;
        remainCount = triggerMaxCount;
    }

    public void ShowTrap()
    {
        // With an empty openAnimName, PlayAnim plays ctrAnim's default clip, whereas HideTrap
        // skips ctrAnim entirely when closeAnimName is empty.
        PlayAnim(ctrAnim, openAnimName);
        PlayAnim(openAnim, "on");
        // Callbacks run before the object groups are switched, so they still see the previous
        // active states.
        if (openAction != null)
        {
            openAction();
        }
        SetTrapActive(true);
    }

    public void HideTrap()
    {
        if (!string.IsNullOrEmpty(closeAnimName))
        {
            PlayAnim(ctrAnim, closeAnimName);
        }
        PlayAnim(closeAnim, "off");
        if (closeAction != null)
        {
            closeAction();
        }
        SetTrapActive(false);
    }

    /// <summary>
    /// Null obj, null list and null entries are skipped.
    /// </summary>
    public void SetObjActive(GameObject obj, List<GameObject> list, bool isActive)
    {
        if (obj != null)
        {
            obj.SetActive(isActive);
        }

        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                GameObject go = list[i];
                if (go != null)
                {
                    go.SetActive(isActive);
                }
            }
        }
    }

    public void SetTrapActive(bool isActive)
    {
        // The open state shows trapBox and trapBoxs and hides trapCloseBox and trapCloseBoxs; the
        // closed state is the reverse.
        SetObjActive(trapBox, trapBoxs, isActive);
        SetObjActive(trapCloseBox, trapCloseBoxs, !isActive);
    }

    public void StopAnim()
    {
        if (ctrAnim != null)
            ctrAnim.Stop();
    }

    /// <summary>
    /// An endAction is delayed by the length of the clip named animName looked up on ctrAnim, not
    /// on the animation passed in, and by 0 when no such clip exists; the return value is always 0.
    /// </summary>
    public float PlayAnim(Animation animation, string animName = null, System.Action endAction = null)
    {
        if (animation != null)
        {
            if (string.IsNullOrEmpty(animName))
            {
                animation.Play();
            }
            else
            {
                animation.Play(animName);
            }
            if (endAction != null)
            {
                LeanTween.delayedCall(GetAnimlength(animName), endAction);
            }
        }
        return 0;
    }

    public float GetAnimlength(string animName)
    {
        if (ctrAnim != null)
        {
            AnimationClip clip = ctrAnim.GetClip(animName);
            if (clip != null)
            {
                return clip.length;
            }

        }
        return 0;
    }

    public void Close()
    {
        isOn = false;
        // A pending auto-close is dropped, so it cannot fire on a trap that is already closed.
        LeanTween.cancel(timer);
        HideTrap();
    }

    public void Open()
    {
        isOn = true;
        // Restarts the cooldown: with interval 10, a trap opened at t=0 and closed by contact at
        // t=3 cannot be reopened by contact until about t=10 of working time.
        curTime = interval;
        ShowTrap();

        // Only positive counts are decremented, so with triggerMaxCount 2 the third matching
        // contact after two opens is ignored.
        if (remainCount > 0)
        {
            remainCount--;
        }

        if (autoCloseTime > 0)
        {
            // Cancelling first makes a repeated Open restart the countdown instead of stacking a
            // second close.
            LeanTween.cancel(timer);
            timer = LeanTween.delayedCall(autoCloseTime, () => {
                // Close cancels this call, so the trap is still open when it fires and is closed here.
                SwitchTrap(!isOn);
                timer = 0;
            }).uniqueId;
        }
    }
    /// <summary>
    /// The parameter shadows the isOn field; callers toggle by passing !isOn.
    /// </summary>
    public void SwitchTrap(bool isOn)
    {
        if (isOn)
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    public void Play(bool isPlay)
    {
        // While false, the cooldown countdown in Update and the contact handling in OnTriggerEnter
        // are both halted.
        isWork = isPlay;
        if (trigger != null)
        {
            trigger.enabled = isWork;
        }
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (!isWork)
        {
            return;
        }
        // Counting stops once curTime goes below 0.
        if (curTime >= 0)
        {
            curTime -= Time.deltaTime;
        }
    }


    public virtual void OnTriggerEnter(Collider other)
    {
        if (!isWork)
        {
            return;
        }
        // Once a limited trap has used all its opens, contact is ignored even while the trap is
        // open, so contact can no longer close it.
        if (triggerMaxCount > 0 && remainCount <= 0)
        {
            return;
        }
        // Colliders without a DataComponent never toggle the trap.
        var dataCom = other.GetComponent<DataComponent>();
        if (dataCom != null)
        {
            int id = dataCom.GetIntData(DataKey.id);
            if (id == triggerId || triggerList.Contains(id))
            {
                // An open trap closes on any matching contact without a cooldown check; a closed
                // one reopens only after curTime runs out, and that reopen also hides the once
                // boxes.
                if (isOn)
                {
                    SwitchTrap(!isOn);
                }
                else if (curTime <= 0)
                {
                    SwitchTrap(!isOn);
                    SetActiveOnceBoxs(false);
                }
            }
        }
    }

    public void RegisterOpenAction(System.Action action)
    {
        // Adding to a null delegate with += gives the same result, so both branches append the
        // handler; a handler registered twice runs twice.
        if (openAction == null)
        {
            openAction = action;
        }
        else
        {
            openAction += action;
        }
    }

    public void UnRegisterOpenAction(System.Action action)
    {
        if (openAction != null)
        {
            openAction -= action;
        }
    }

    public void RegisterCloseAction(System.Action action)
    {
        if (closeAction == null)
        {
            closeAction = action;
        }
        else
        {
            closeAction += action;
        }
    }

    public void UnRegisterCloseAction(System.Action action)
    {
        if (closeAction != null)
        {
            closeAction -= action;
        }
    }

    public void OnDestroy()
    {
        // Drops a pending auto-close so it cannot run after the object is gone.
        LeanTween.cancel(timer);
        timer = 0;
    }

    public void SetActiveOnceBoxs(bool isActive)
    {
        // onceTrapBox is changed only while it is active, so this call can hide it but never show
        // it; the list entries are set either way.
        if (onceTrapBox != null && onceTrapBox.activeSelf)
        {
            onceTrapBox.gameObject.SetActive(isActive);
        }
        for (int i = 0; i < onceTrapBoxs.Count; i++)
        {
            GameObject g = onceTrapBoxs[i];
            if (g != null)
            {
                g.SetActive(isActive);
            }
        }
    }
}
