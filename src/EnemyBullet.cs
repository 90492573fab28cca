/*
 * Controls a bullet's collider, visibility and lifetime through LeanTween delayed calls. The
 * SkillInfo Init enables the bullet at once, or after info.delay. Enabling schedules Hide after
 * liveTime when liveTime is positive, and Hide deactivates the object and cancels the pending
 * call. The configSkillId Init only finds a collider and stores the ids, so col must be set before
 * EnableCollider runs.
 */
using Data;
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    [Tooltip("子弹移动类型")]
    public BulletAnimType moveType = BulletAnimType.moveStraight;

    [Tooltip("子弹移动距离")]
    public float bulletMoveDis = 3f;

    [Tooltip("子弹出去移动时间")]
    public float goOutTime = 0.3f;

    [Tooltip("子弹出去移动时间")]
    public float goBackTime = 0.3f;

    [Tooltip("攻击类型")]
    public AttackType attackType = AttackType.pushStraight;

    [Tooltip("怪物击退时间")]
    public float hitbackTime = 0.3f;

    [Tooltip("击退距离")]
    public float hitbackDis = 1.5f;

    [Tooltip("子弹碰撞器")]
    public Collider col;
    [Tooltip("子弹描述")]
    public string desc;

    //正常子弹的话是weapon表的ID
    //特殊子弹的话是正常子弹的activeBulletBuff
    [HideInInspector]
    public int skillId;
    [HideInInspector]
    public bool isAttackWeapon;

    [HideInInspector]
    public SkillInfo bulletInfo;

    [HideInInspector]
    private bool isStart = false;
    /// <summary>
    /// Id of the most recently scheduled delayed call; -1 means none is tracked.
    /// </summary>
    private int timer = -1;
    private Transform originParent;

    private void Start()
    {
        // The parent at Start is remembered, so ResetOriginParent can return the bullet after
        // SetParent moves it.
        originParent = this.transform.parent;
    }

    public void Init(SkillInfo info, int skillId, int dataId = 1)
    {
        bulletInfo = info;

        this.skillId = skillId;
        if (info.delay > 0)
        {
            // Any earlier pending call is cancelled before a new one is tracked, so
            // re-initialising does not leave an old timer running.
            StopTimer();
            this.timer = LeanTween.delayedCall(info.delay, () =>
            {
                EnableCollider(true);
            }).uniqueId;

        }
        else
        {
            StopTimer();
            EnableCollider(true);
        }
    }

    public void Init(int configSkillId, int skillId, SkillInfo info = null, int dataId = 1)
    {
        bulletInfo = info;
        // Lookup order is BoxCollider, then CapsuleCollider, then GetOrAddComponent<MeshCollider>.
        if (col == null)
        {
            col = transform.GetComponent<BoxCollider>();
            if (col == null)
            {
                col = this.gameObject.GetComponent<CapsuleCollider>();
            }
            if (col == null)
            {
                col = this.gameObject.GetOrAddComponent<MeshCollider>();
            }
        }

        this.skillId = skillId;
    }

    public void EnableCollider(bool able)
    {
        col.enabled = able;


        this.gameObject.SetActive(able);

        if (bulletInfo != null)
        {
            if (bulletInfo.liveTime > 0)
            {
                this.timer = LeanTween.delayedCall(this.bulletInfo.liveTime, () =>
                {
                    Hide();
                }).uniqueId;
            }
        }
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
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(false);
        }
        EnableCollider(false);
        // Must follow EnableCollider(false), which schedules a fresh Hide when liveTime is
        // positive; cancelling here drops that call.
        StopTimer();
    }

    public void StopTimer()
    {
        LeanTween.cancel(timer);
        timer = -1;
    }

    /// <summary>
    /// Snaps to the parent's origin with zero rotation and unit scale.
    /// </summary>
    public void SetParent(Transform parent)
    {
        this.transform.SetParent(parent);
        this.transform.setLocalRotation(0, 0, 0);
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;
    }

    public void ResetOriginParent()
    {
        this.transform.ResetParent(originParent);
    }


    public void StartMove(Vector3 pos)
    {
        isStart = true;

        this.gameObject.transform.position = pos;

        this.gameObject.SetActive(true);
    }

    public void TryDestroySelf()
    {
        Hide();
        // Attack-weapon bullets are only hidden, while all others are also destroyed through
        // ResHelper.
        if (!isAttackWeapon)
        {
            ResHelper.DestroyGameObjectNoRef(this.gameObject);
        }
    }
}
