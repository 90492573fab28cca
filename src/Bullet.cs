/*
 * Runs a skill projectile's lifetime. Init turns on its collider, either at once or after
 * info.delay, and then arms a lifetime timer that hides it when the timer expires. Timer ids from
 * LeanTween are kept in delayTimer and liveTimer, so StopTimer can cancel them together with any
 * tween on the object. Hide deactivates the object; for clones it also marks the bullet disposed
 * and destroys it, which makes later Hide calls do nothing. StartMove arms collision handling, and
 * after that OnEnter destroys the bullet when it touches a collider named Circle.
 */
using UnityEngine;
using DG.Tweening;

public class Bullet : MonoBehaviour
{
    [Header("子弹碰撞器")]
    public Collider col;

    [Header("子弹描述")]
    public string desc;

    [Header("子弹移动类型")]
    public BulletAnimType moveType = BulletAnimType.moveStraight;

    [Header("子弹移动距离")]
    public float bulletMoveDis = 3;
    [Header("子弹出去移动时间")]
    public float goOutTime = 0.3f;
    [Header("子弹出去移动时间")]
    public float goBackTime = 0.3f;

    [Header("攻击类型")]
    public AttackType attackType = AttackType.pushStraight;

    [Header("怪物击退时间")]
    public float hitbackTime = 0.3f;
    [Header("击退时的初始速度")]
    public float hitbackSpeed = 10;

    /// <summary>
    /// Set once Hide has destroyed a clone. Init clears it again.
    /// </summary>
    public bool isDispose = false;
    [HideInInspector]
    public int skillId;
    [HideInInspector]
    public SkillInfo bulletInfo;
    /// <summary>
    /// LeanTween unique ids, or -1 when no call is pending.
    /// </summary>
    private int delayTimer = -1;
    private int liveTimer = -1;
    [HideInInspector]
    private bool isStart = false;
    /// <summary>
    /// Captured in Start and restored by ResetOriginParent after SetParent has moved the bullet.
    /// </summary>
    private Transform originParent;
    [HideInInspector]
    public bool isClone;
    // Use this for initialization
    void Start()
    {
        originParent = transform.parent;
    }

    public void Init(SkillInfo info, bool isClone, int skillId,int dataId = 1)
    {
        isDispose = false;
        this.isClone = isClone;
        this.bulletInfo = info;
        this.skillId = skillId;
        // With a positive delay, the collider and the lifetime timer start only when the delayed
        // call fires. StopTimer runs first in both branches, so a reused bullet does not receive
        // callbacks from an earlier Init.
        if (info.delay > 0)
        {
            StopTimer();
            delayTimer = LeanTween.delayedCall(gameObject, info.delay, () =>
            {
                delayTimer = -1;
                EnableCollider(true);
                HandleLive();
            }).uniqueId;
        }
        else
        {
            StopTimer();
            EnableCollider(true);
            HandleLive();
        }
    }

    public void HandleLive()
    {
        // Cancels the previous lifetime timer so each call restarts the countdown. A liveTime of
        // zero or less arms no timer at all.
        LeanTween.cancel(liveTimer);
        if (null != bulletInfo && bulletInfo.liveTime > 0)
        {
            liveTimer = LeanTween.delayedCall(gameObject, bulletInfo.liveTime, TryDestroySelf).uniqueId;
        }
    }

    public void InitInfo(int configSkillId,int skillId, SkillInfo info = null, int dataId = 1)
    {
        bulletInfo = info;
        // Lookup order is BoxCollider, then CapsuleCollider, then a MeshCollider that is added if
        // absent. A collider already assigned to col is kept.
        if (col == null)
        {
            col = transform.GetComponent<BoxCollider>();
            if (col == null)
            {
                col = gameObject.GetComponent<CapsuleCollider>();
            }
            if (col == null)
            {
                col = gameObject.GetOrAddComponent<MeshCollider>();
            }
        }
        this.skillId = skillId;
    }

    public void OnEnter(Collider collider)
    {
        // Contacts are ignored until StartMove has run.
        if (!isStart)
            return;
        Debug.LogError("enter : " + collider.name);
        if (collider.name == "Circle")
        {
            // Clearing isStart makes further contacts in the same frame return early, because
            // Destroy only takes effect at the end of the frame.
            isStart = false;
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {

    }

    public void EnableCollider(bool able)
    {
        if (col != null)
        {
            col.enabled = able;
        }
        // Toggling the collider also shows or hides the whole object.
        this.gameObject.SetActive(able);
    }

    public void Show()
    {
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        // A disposed clone has already been destroyed, so it is left alone.
        if (isDispose)
        {
            return;
        }
        this.gameObject.SetActive(false);
        EnableCollider(false);
        StopTimer();
        if (isClone)
        {
            isDispose = true;
            ResHelper.DestroyGameObjectNoRef(this.gameObject, true);
        }
    }

    public void StopTimer()
    {
        LeanTween.cancel(delayTimer);
        delayTimer = -1;
        LeanTween.cancel(liveTimer);
        liveTimer = -1;
        // Also cancels tweens on this object that were started without a stored id.
        LeanTween.cancel(gameObject);
    }

    public void SetParent(Transform parent)
    {
        this.transform.SetParent(parent);
        // Resets the local transform so the bullet sits exactly on the new parent's origin.
        transform.setLocalRotation(0,0,0);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public void ResetOriginParent()
    {
        transform.ResetParent(originParent);
    }

    public void StartMove(Vector3 pos)
    {
        this.isStart = true;
        this.gameObject.transform.position = pos;
        this.gameObject.SetActive(true);
    }

    public void TryDestroySelf()
    {
        Hide();
    }

    public void OnDestroy()
    {
        
    }
}
