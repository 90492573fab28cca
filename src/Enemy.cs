/*
 * Runs one enemy unit in battle. Physics-step logic, contact callbacks and delayed timers all move
 * it through EnemyState. FixedUpdate acts only while the battle is Running and the state is not
 * invalid. Each step it first checks the player-slowdown range, then the fall/death check, capture
 * (xifu) dragging, pushback during hit-down, NavMeshAgent re-enabling, and walk-animation speed.
 * Collision and trigger callbacks read each Bullet's attackType and call EnterXifu, HitBackSlope,
 * HandleDown, TrapDisable or the death path. SetState is the main transition and sets the agent,
 * AI pause and BodyBullet for each state. Init must run before this logic, and DestroySelf clears
 * isInit so Init can run again later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using cn.Code;
using UnityEngine.Rendering;
using System;
using UnityEngine.AI;
using ProBuilder2.Common;
using ProBuilder2.Interface;

/// <summary>
/// Enemy uses anim, body, moveState, id, animBaseSpeed and velocitySpeed without declaring them, so
/// they come from the Character base chain.
/// </summary>
public class Enemy : Character
{
    /// <summary>
    /// IsStart treats every value except invalid and dead as active. SetState never leaves dead, so
    /// dead is terminal until something assigns state directly.
    /// </summary>
    public enum EnemyState
    {
        invalid = -1,
        dead = 0,
        idle = 1,
        move = 2,
        down = 3,
        fire = 4,
        struggle = 5,
        hitback = 6
    }

    /// <summary>
    /// IsHaveGround only reports whether this dictionary has any entries.
    /// </summary>
    public Dictionary<GameObject, GameObject> grounds = new Dictionary<GameObject, GameObject>();
    public int levelIndex = 1;
    public float bodyRadius = 0.1f;
    LayerMask mask = 1 << 12;

    public float animSpeed = 1.2f; // 1 7  2 10 3  12  4 15
    public float energy = 10;
    public float fallSpeed = 5;
    public float originHeight = 1;
    public CapsuleCollider col;

    /// <summary>
    /// Starting at invalid keeps FixedUpdate idle until EnableEnemy or SetState moves the enemy on.
    /// </summary>
    public EnemyState state = EnemyState.invalid;
    /// <summary>
    /// A value of 10 or more means no ground height has been recorded yet. EnableAgent records the
    /// real height two frames after the agent first lands on the NavMesh. After that,
    /// OnDeadCheckUpdate kills the enemy once it sinks 0.05 below that height (birthPosY 0.5, y
    /// 0.44: 0.44 - 0.5 = -0.06, so dead). EnableAgent also refuses to re-enable the agent while
    /// the enemy is more than 0.1 away from that height.
    /// </summary>
    public float birthPosY = 10;
    /// <summary>
    /// Accumulates fixed time between throttled AI steps. With aiInterval at 0, the throttle passes
    /// every step.
    /// </summary>
    float curAiTime = 0.1f;

    public bool isOnBridge;

    /// <summary>
    /// Keyed by GetInstanceID of touching enemies recorded while a knock-down spreads between
    /// enemies. OnCollisionExit removes them, and GetCurEnmeyDownCount counts those still down.
    /// </summary>
    public Dictionary<int, Enemy> triggerEnemys = new Dictionary<int, Enemy>();

    //碰撞player
    public int level;
    public EnemyAI ai;
    public BodyBullet bodyBullet;
    public Transform originParent;
    public NavMeshAgent agent;
    //敌人之间碰撞计数
    public int collisionEnemyCount;

    [HideInInspector]
    public bool isAIMoveBack;

    public float stopSpeed = 0.001f;
    public float slowSpeed = 0.1f;
    private InstanceAssetRefHolder insHolder;

    /// <summary>
    /// LeanTween id of the pending delayed HandleDeadUI call; -1 means none is pending.
    /// </summary>
    int deadTimer = -1;
    string dieEftName = "";


    /// <summary>
    /// Bitmask that selects only layer 12, used by the ground raycast in CheckInGroundStatus.
    /// </summary>
    LayerMask groundMask = 1 << 12;
    private bool isInit = false;
    private bool isBirthAnim;//关卡开始有点击出生动画
    private float aiInterval = 0;
    public ForceMode mode;
    public bool isStopMove = false;
    public bool isInXifu = false;
    public bool isJiDao = false;
    Coroutine coroutine;
    Vector3 offset;
    public bool isReachDisable = false;
    private Transform xifuParent;
    public static bool istest = false;
    public Vector3 diePos;
    private bool isWait = false;
    private bool test = false;
    /// <summary>
    /// HandleDown locks on this object around its whole state change.
    /// </summary>
    object mLock=new object();
    /// <summary>
    /// HitBackSlope copies this into hitbackTime.
    /// </summary>
    float totalTime = 0.5f;
    [HideInInspector]
    public float slowDownSpeed = 0;
    public float hitbackTime = 1;
    public float slowDownRate = 2;//减速动画的速率
    int enemySkillId;
    /// <summary>
    /// True while this enemy has a slowdown buff applied to the player. It keeps each BeHitSlowDown
    /// paired with one RemoveSkillBuff.
    /// </summary>
    bool isAttacked = false;
    float curCD;
    /// <summary>
    /// While above 0, UpdateWalkAnim and UpdateRotateOnAgentDisable do nothing, and
    /// OnCheckEnableAgent won't restart the agent.
    /// </summary>
    public float downCd;//播放特定子动作的cd
    bool isDown;
    bool isWaitOneFrame;
    float hitRate;
    Vector3 hitbackDir;
    /// <summary>
    /// Seconds between the weapon-range checks in OnAttackUpadte.
    /// </summary>
    float interval = 0.3f;
    

    /// <summary>
    /// False while a hitDown effect applies to this enemy. It becomes true again when the hitDown
    /// bullet leaves, or when the body sleeps while the player's hit-down is inactive.
    /// </summary>
    public bool isDownExit = true;

    /// <summary>
    /// Caches the asset holder whose isDestroy flag makes HandleDeadUI and DestroySelf stop early.
    /// </summary>
    public override void Start()
    {
        base.Start();
        insHolder = GetComponent<InstanceAssetRefHolder>();
    }
    /// <summary>
    /// Fetches components only when the fields are still null, so a pooled enemy keeps them across
    /// Init calls. Only the collider and EnemyConfig are read every time. EnemyConfig overrides the
    /// agent speed, the death effect and the lost-target distance. Without a config, slowdown and
    /// move-back are off and the distance is 12.
    /// </summary>
    public void InitComp()
    {
        if (anim == null)
        {
            anim = transform.GetComponentInChildren<Animation>();
        }
        if (anim != null)
        {
            // Stops the clip Unity would otherwise start by itself and caches the walk state that
            // SetMoveSpeed scales.
            anim.playAutomatically = false;
            anim.Stop();
            moveState = anim["walk"];
        }

        if (body == null)
        {
            body = GetComponent<Rigidbody>();
        }
        // Speculative continuous detection keeps pushed enemies from passing through thin
        // colliders at high speed.
        body.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
        body.detectCollisions = true;
        if (bodyBullet == null)
        {
            bodyBullet = gameObject.GetOrAddComponent<BodyBullet>();
        }
        EnableBodyBullet(true);
        if (agent == null)
        {
            agent = gameObject.GetComponent<NavMeshAgent>();
            // The agent starts disabled. EnableAgent turns it on only once the enemy is at rest at
            // its recorded ground height.
            this.agent.enabled = false;
        }
        if (ai == null)
        {
            // The AI is created and linked to this unit only once. Later Init calls reuse it
            // without calling SetBirth again.
            ai = gameObject.GetOrAddComponent<EnemyAI>();
            ai.unit = this;
            ai.SetBirth();
        }

        col = GetComponent<CapsuleCollider>();
        col.enabled = true;
        // Reverts the trigger mode that ResetEnemy sets on death, so a reused enemy collides
        // solidly again.
        col.isTrigger = false;
        var econfig = gameObject.GetComponent<EnemyConfig>();
        if (econfig != null)
        {
            isAIMoveBack = econfig.isAIMoveBack;
            slowDownSpeed = econfig.slowDownSpeed;
            if (econfig.highSpeeMonster > 0)
            {
                // Init reads agent.speed next into velocitySpeed and the walk-clip speed, so this
                // override affects both.
                this.agent.speed = econfig.highSpeeMonster;

            }
            if (!string.IsNullOrEmpty(econfig.dieEftName))
            {
                dieEftName = econfig.dieEftName;
            }
            // Never below 12: a config value of 8 gives Max(8, 12) = 12.
            ai.lostTargetDistance = Mathf.Max(econfig.lostTargetDistance, 12);
            //不需要开启脱困机制
        }
        else
        {
            isAIMoveBack = false;
            slowDownSpeed = 0;
            ai.lostTargetDistance = 12;


        }
    }

    /// <summary>
    /// Only the first call after spawn or DestroySelf does anything. InitComp must come first
    /// because col and agent are used below. An enemy is enabled now unless it waits for a birth
    /// animation and enableEnemy is false; such an enemy is hidden until PlayBirthAnim.
    /// </summary>
    public void Init(int id, int levelIndex, bool enableEnemy, bool isBirthAnim)
    {
        if (isInit) return;
        birthPosY = 10;
        isDownExit = true;
        isStopMove = true;
        isInXifu = false;
        isInit = true;
        this.isBirthAnim = isBirthAnim;
        this.id = id;
        originParent = transform.parent;
        //自身组件
        InitComp();

        state = EnemyState.invalid;

        this.levelIndex = levelIndex;
        col.isTrigger = false;

        isOnBridge = false;
        collisionEnemyCount = 0;

        // Removing before adding keeps exactly one leaveBattle listener when a pooled enemy is
        // initialised again.
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener(EventID.leaveBattle, OnEnemyAllDestroyToCache);
        SingletonTemplate<EventDispatcher>.Singleton.AddListener(EventID.leaveBattle, OnEnemyAllDestroyToCache);
        velocitySpeed = agent.speed;


        EnableEnemy(enableEnemy || !this.isBirthAnim);
        if (col != null)
        {
            bodyRadius = col.radius;
        }
        // Guards the divisions by animBaseSpeed below and in UpdateWalkAnim; a near-zero base
        // becomes 1.
        if(Mathf.Abs(animBaseSpeed) <= 0.01f)
        {
            animBaseSpeed = 1;
        }
        SetAnimBaseSpeed(animBaseSpeed);
        // The walk clip speed is at least 1. For example, agent speed 3.5 with base 1 gives 3.5,
        // while speed 0.8 gives 1.
        SetMoveSpeed(Mathf.Max(agent.speed / animBaseSpeed, 1));


        originHeight = transform.position.y;
        if (enableEnemy || !this.isBirthAnim)
        {
            PlayInit();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns toward the player only during hit-down (isDownExit false), outside any cooldown, while
    /// active and with the agent off. Each call slerps a fraction of fixedDeltaTime * 2 of the way,
    /// so turning is gradual.
    /// </summary>
    public void UpdateRotateOnAgentDisable()
    {
        if (downCd > 0) return;
        if (state == EnemyState.invalid || state == EnemyState.dead) return;

        if (isDownExit)
        {
            return;
        }
        if (this.agent.enabled) return;
        //转向玩家
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Player.Singleton.transform.position - transform.position, Vector3.up), Time.fixedDeltaTime * 2f);
    }
    /// <summary>
    /// The reference speed is the larger of the horizontal body speed and the agent velocity. Above
    /// slowSpeed, the walk clip plays at speed/animBaseSpeed: at least 1, and at most 3 in hitback
    /// and down. Below it, the clip winds down.
    /// </summary>
    public void UpdateWalkAnim()
    {
        if (downCd > 0) return;
        if (isInXifu) return;
        if (state == EnemyState.move || state == EnemyState.idle)
        {
            Vector3 vel = this.body.velocity;
            vel.y = 0;
            float speed = Mathf.Max(vel.magnitude, this.agent.velocity.magnitude);
            if (speed > slowSpeed)
            {
                PlayMoveAnim();
                UpdateRotateOnAgentDisable();
                SetMoveSpeed(Mathf.Max(speed / animBaseSpeed, 1));
            }
            else
            {
                SetSlowDownSpeed();
                // Below slowSpeed, the horizontal body velocity is scaled each step by the walk
                // speed up to 1, which SetSlowDownSpeed holds at 0.5 or more; the vertical part
                // is kept so gravity still applies.
                vel *= Mathf.Min(moveState.speed, 1);
                vel.y = this.body.velocity.y;
                this.body.velocity = vel;
            }

        }
        else if (state == EnemyState.hitback)
        {
            Vector3 vel = this.body.velocity;
            vel.y = 0;
            // Hitback compares against the configured agent speed rather than agent velocity, so
            // the walk clip usually keeps playing while the agent is off.
            float speed = Mathf.Max(vel.magnitude, this.agent.speed);
            if (speed > slowSpeed)
            {
                PlayMoveAnim();
                UpdateRotateOnAgentDisable();
                SetMoveSpeed(Mathf.Clamp(speed / animBaseSpeed, 1, 3));
            }
            else
            {
                SetSlowDownSpeed();
            }

        }
        else if (state == EnemyState.down)
        {
            //缓慢停留
            Vector3 vel = this.body.velocity;
            vel.y = 0;
            float speed = Mathf.Max(vel.magnitude, this.agent.velocity.magnitude);
            if (speed > slowSpeed)
            {
                PlayMoveAnim();
                UpdateRotateOnAgentDisable();
                SetMoveSpeed(Mathf.Clamp(speed / animBaseSpeed, 1, 3));
            }
            else
            {
                //播放停留动作
                SetSlowDownSpeed();

            }

        }
    }
    /// <summary>
    /// Eases the walk clip toward 0 by deltaTime * 5 per call and keeps it between 0.5 and 20. From
    /// FixedUpdate, deltaTime is the fixed step: speed 1 with step 0.02 gives Lerp t 0.1, so 0.9,
    /// and repeated calls settle at 0.5.
    /// </summary>
    public void SetSlowDownSpeed()
    {
        var speed = Mathf.Lerp(moveState.speed, 0, Time.deltaTime * 5);
        speed = Mathf.Clamp(speed, 0.5f, 20f);
        SetMoveSpeed(speed);
    }
    /// <summary>
    /// Does nothing when no walk clip was found, so enemies without an Animation still run.
    /// </summary>
    public void SetMoveSpeed(float speed)
    {
        if (moveState != null)
        {
            moveState.speed = speed;
        }

    }
    /// <summary>
    /// OnAttackUpadte runs on every step. The other updates wait for the aiInterval throttle. The
    /// death check comes before the rest so a fallen enemy does nothing else that step.
    /// </summary>
    private void FixedUpdate()
    {
        if (PushGameCtr.Singleton.state != BattleState.Running) return;
        if (state == EnemyState.invalid) return;
        //处理ai
        OnAttackUpadte();
        curAiTime += Time.fixedDeltaTime;
        if (curAiTime < aiInterval)
        {
            return;
        }
        curAiTime = 0;
        OnDeadCheckUpdate();
        if (state == EnemyState.dead) return;
        OnXifuUpdate();
        OnDownUpdate();
        OnCheckEnableAgent();
        addUpdateForce();
        UpdateWalkAnim();
    }
    public void WaitEnable()
    {

    }
    /// <summary>
    /// Keeps at most one running coroutine by stopping the previous one. Unity can't start a
    /// coroutine on an inactive object, so an inactive enemy starts nothing.
    /// </summary>
    public void AddCoroutine(IEnumerator routine)
    {
        if (this.coroutine != null)
        {
            StopCoroutine(this.coroutine);
        }
        if (this.gameObject != null && this.gameObject.activeSelf)
        { this.coroutine = StartCoroutine(routine); }

    }
    /// <summary>
    /// OnCheckEnableAgent waits until this count is 0 before moving again. The count includes
    /// recorded neighbours that are still under hit-down and alive.
    /// </summary>
    public int GetCurEnmeyDownCount()
    {
        int count = 0;
        foreach (var item in triggerEnemys.Values)
        {
            if (!item.isDownExit && item.state != EnemyState.invalid && item.state != EnemyState.dead)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Refuses while on a bridge, or while off the recorded ground height. The first enable on the
    /// NavMesh waits two frames before recording the ground y, giving the agent time to settle.
    /// </summary>
    public void EnableAgent()
    {
        if (isOnBridge)
        {
            return;
        }
        if (this.agent.enabled) return;
        if (birthPosY < 10 && Mathf.Abs(transform.position.y - birthPosY) > 0.1f)
        {
            return;
        }
        this.agent.enabled = true;
        if (birthPosY >= 10 && agent.isOnNavMesh)
        {
            LeanTweenExt.WaitForFrameCall(2, () => { birthPosY = transform.position.y; });
        }
    }
    public void DisableAgent()
    {
        this.agent.enabled = false; ;


    }
    /// <summary>
    /// Undoes the reparenting done by EnterXifu, restoring the parent saved in Init and unit scale.
    /// </summary>
    public void ResetParent()
    {
        transform.SetParent(originParent);
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// StopTimer also cancels the down timers and clears downCd. Unless dead, the enemy returns to
    /// move, and the player's slowdown buff is removed.
    /// </summary>
    public void ExitXifu()
    {
        isInXifu = false;
        StopTimer();
        ResetParent();
        if (state != EnemyState.dead)
        {
            SetState(EnemyState.move);
        }
        ExitXifuCancleSlowDown();
    }

    public void OnDeadCheckUpdate()
    {
        // Kills the enemy if it drops below world y -1, or, once birthPosY is recorded, if it
        // sinks 0.05 or more below that height.
        if (transform.position.y < -1 || (birthPosY < 10 && transform.position.y - birthPosY <= -0.05f))
        {
            if (state != EnemyState.dead)
            {

                HandleDeadState();
            }
            else
            {
                var y = transform.position.y;
            }
        }
    }

    /// <summary>
    /// Restarts movement only when the body has come to rest: horizontal speed no more than
    /// stopSpeed and the rigidbody asleep. It also needs no down neighbours, no cooldown and no
    /// active hit-down. isDownExit is forced true first if the player's hit-down is not active. Any
    /// motion clears isStopMove.
    /// </summary>
    public void OnCheckEnableAgent()
    {
        if (state == EnemyState.invalid) return;
        if (state == EnemyState.dead) return;
        if (isInXifu) return;
        var vel = this.body.velocity;
        vel.y = 0;

        float speed = Mathf.Max(vel.magnitude, this.agent.velocity.magnitude);
        var downCount = GetCurEnmeyDownCount();
        //小于等于0.001，与眩晕有关系
        if (speed <= stopSpeed && vel.y >= 0 && body.IsSleeping())
        {
            isStopMove = true;
            if (!Player.IsHitDownActive)
            {
                isDownExit = true;
            }
            if (downCount <= 0 && downCd <= 0 && isDownExit)
            {
                //将驱动怪物的移动
                //移动后需要播放一个动作

                if (state != EnemyState.move)
                {
                    SetState(EnemyState.move);
                }


                EnableAgent();
                ai.SetPause(false);
            }

        }
        else
        {
            isStopMove = false;
        }
    }


    public void HandlePlayerStartMove()
    {
        // Clears isReachDisable whenever the player starts moving.
        isReachDisable = false;
        if (agent == null)
        {
            return;
        }
        if (!agent.enabled)
        {
            if (state == EnemyState.down)
            {

            }
            else
            {

            }
        }

    }
    /// <summary>
    /// While captured, the state is forced to struggle. The enemy's local position, turned into
    /// world space and negated, points back toward the capturing object's origin, so
    /// MoveByVelocitySpeed pulls it there at rate 2.
    /// </summary>
    public void OnXifuUpdate()
    {
        if (isInXifu)
        {
            if (state != EnemyState.struggle)
            {
                SetState(EnemyState.struggle);
            }
            if (state != EnemyState.hitback)
            {
                var offset = -1 * xifuParent.TransformDirection(transform.localPosition);
                MoveByVelocitySpeed(offset, 2f);
            }
            PlayAnim("struggle");
        }
    }

    /// <summary>
    /// While the player moves and this enemy is in move but still under hit-down, it is pushed
    /// along the player's backward direction.
    /// </summary>
    public void OnDownUpdate()
    {
        if (!Player.Singleton.IsMoving()) return;
        if (state != EnemyState.move) return;
        if (!isDownExit) MoveByVelocitySpeed(-Player.Singleton.transform.forward, 0.19999999f);
    }



    /// <summary>
    /// Ignored once the player holds the maximum number of captured enemies. Otherwise the enemy
    /// follows the capturing transform as its child and applies its slowdown to the player.
    /// </summary>
    public void EnterXifu(Transform other)
    {
        if (Player.Singleton.GetCurXifuCount() >= SingletonTemplate<GameData>.Singleton.maxXifuCount) return;
        isInXifu = true;
        xifuParent = other.transform;
        transform.SetParent(other);
        transform.localScale = Vector3.one;
        EnterXifuSlowdown();

    }

    /// <summary>
    /// Once dead, every later call is ignored. The first switch to dead grants energy (only while
    /// the battle is Running) and dispatches enemyDead with levelIndex. Each case then sets the
    /// agent, AI pause and body bullet for the new state.
    /// </summary>
    public void SetState(EnemyState newState)
    {
        if (state == EnemyState.dead)
        {
            return;
        }
        if (newState != state && newState == EnemyState.dead)
        {

            if (PushGameCtr.Singleton.state == BattleState.Running)
            {
                SingletonTemplate<GameData>.Singleton.AddEnergy(energy);
            }
            SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent(EventID.enemyDead, levelIndex);
        }
        state = newState;

        switch (newState)
        {
            case EnemyState.invalid:
                DisableAgent();
                PlayInit();
                break;
            case EnemyState.dead:

                DisableAgent();
                ai.SetPause(true);
                ResetParent();
                StopAnim();
                EnableBodyBullet(false);
                break;
            case EnemyState.idle:
                DisableAgent();
                break;
            case EnemyState.move:

                if (PushGameCtr.Singleton.state == BattleState.Running)
                {
                    if (ai.state == EnemyAI.EnemyAIState.hunt)
                    {
                    }
                }

                ai.SetPause(false);
                EnableBodyBullet(true);
                break;
            case EnemyState.down:
                DisableAgent();
                // Down and hitback both use the "down" clip with ToWalkAnim and a 0.5 fade.
                PlayAnim("down", ToWalkAnim,0.5f, true);
                EnableBodyBullet(false);
                ai.SetPause(true);
                break;
            case EnemyState.fire:
                DisableAgent();
                PlayMoveAnim();
                EnableBodyBullet(true);
                ai.SetPause(true);
                break;
            case EnemyState.struggle:
                DisableAgent();
                PlayAnim("struggle");
                EnableBodyBullet(false);
                ai.SetPause(true);
                break;
            case EnemyState.hitback:
                DisableAgent();
                PlayAnim("down", ToWalkAnim, 0.5f, true);
                EnableBodyBullet(false);
                ai.SetPause(true);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Walking is not resumed in dead, invalid or struggle.
    /// </summary>
    public void ToWalkAnim()
    {
        if (state == EnemyState.dead || state == EnemyState.invalid || state == EnemyState.struggle) return;

        PlayMoveAnim();
    }
    /// <summary>
    /// Walks only while the AI follows a target or returns to its birthplace. It skips the call
    /// when walk is already playing, so the fade is not restarted each step.
    /// </summary>
    public void PlayMoveAnim(float fadeLength = 0.3f)
    {
        if (gameObject == null || anim == null || ai == null)
        {
            return;
        }
        if (ai.state == EnemyAI.EnemyAIState.followTarget || ai.state == EnemyAI.EnemyAIState.backBirthplace)
        {
            if (!anim.IsPlaying("walk"))
            {
                PlayAnim("walk", null, fadeLength);
            }
        }
    }
    /// <summary>
    /// The generator always drops the enemy first, even before Init. The rest needs isInit: dead
    /// state, cleanup, then a controlled fall.
    /// </summary>
    public void HandleDeadState()
    {
        //杀死的敌人
        SingletonTemplate<EnemyGenerator>.Singleton.RemoveEnemey(this);
        //race condition： 慢速移动放进笼子时  可以被消灭
        if (!isInit) return;
        SetState(EnemyState.dead);
        ResetEnemy();
        FallDown();


        if (anim != null && anim.IsPlaying("hitback"))
        {
            Debug.LogError("is stop:" + this.name);
            anim.Stop();
        }
    }

    /// <summary>
    /// 慢慢落地
    /// </summary>
    public void FallDown()
    {
        if (body != null)
        {
            var dir = this.body.velocity;
            dir.y = 0;
            dir = dir.normalized * Mathf.Clamp(dir.magnitude, 0, 2);
            dir.y = -Mathf.Abs(DebugTool.Singleton.fallDownSpeed);
            this.body.velocity = dir;
        }
        // In dead state IsStart is false, so this only switches the agent off.
        TrapDisable();

    }
    /// <summary>
    /// Cancels any earlier request so only one delayed HandleDeadUI is pending.
    /// </summary>
    public void DelayHandleDeadUI(float delay)
    {
        LeanTween.cancel(deadTimer);
        //delay pool efext too
        deadTimer = LeanTween.delayedCall(delay, HandleDeadUI).uniqueId;

    }
    /// <summary>
    /// Records diePos before DestroySelf deactivates the object. The effect then appears after a
    /// random delay of 0 to 0.099 s, which spreads out deaths in the same frame.
    /// </summary>
    public void HandleDeadUI()
    {
        SingletonTemplate<EnemyGenerator>.Singleton.RemoveEnemey(this);
        if (!isInit)
        {
            return;
        }
        LeanTween.cancel(deadTimer);
        deadTimer = -1;
        if (insHolder != null && insHolder.isDestroy) return;
        StopTimer();
        diePos = transform.position;
        LeanTween.delayedCall(UnityEngine.Random.Range(0, 100) * 0.001f, DelayShowDieEft);
        DestroySelf(true);
    }

    public void DelayShowDieEft()
    {
        // Skips the effect when one with the same name already plays within 0.3 of diePos, so
        // clustered deaths share one effect.
        if (!CheckIsHaveDieEft(dieEftName, diePos, 0.3f))
        {
            ResHelper.PlayEft(dieEftName, diePos, PushGameCtr.Singleton.dieEftNode, false, 2, true);
        }
    }
    /// <summary>
    /// Scans the effect node's children for an asset name ending in eftName within minDis of pos.
    /// Each child is expected to carry an InstanceAssetRefHolder.
    /// </summary>
    public bool CheckIsHaveDieEft(string eftName, Vector3 pos, float minDis)
    {
        Transform parent = PushGameCtr.Singleton.dieEftNode;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (i < parent.childCount)
            {
                Transform child = parent.GetChild(i);
                if (child.GetComponent<InstanceAssetRefHolder>().assetName.EndsWith(eftName) && Vector3.Distance(pos, child.position) < minDis)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public bool IsStart()
    {
        return state != EnemyState.invalid && state != EnemyState.dead;
    }
    /// <summary>
    /// Cancels the death, down, hit-down and hitback timers and any tween on this object. It also
    /// clears downCd so cooldown-gated logic resumes.
    /// </summary>
    public void StopTimer()
    {
        LeanTween.cancel(deadTimer);
        LeanTween.cancel(downTimer);
        LeanTween.cancel(hitdownBackTimer);
        LeanTween.cancel(hitbackTimer);
        hitbackTimer = -1;
        downCd = 0;
        LeanTween.cancel(gameObject);
    }

    public void OnDestroy()
    {
        StopTimer();
        StopAllCoroutines();
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener(EventID.leaveBattle, OnEnemyAllDestroyToCache);
    }

    /// <summary>
    /// 启用ai
    /// </summary>
    /// <param name="isActive"></param>
    public void ActiveAI(bool isActive)
    {
        if (ai == null)
        {
            return;
        }
        this.ai.enabled = isActive;
        if (isActive)
        {
            ai.StartAI();
        }
        else
        {
            ai.StopAI();
        }
        if (state != EnemyState.dead)
        {
            SetState(isActive ? EnemyState.move : EnemyState.invalid);
        }
    }

    public void ActiveSafeAreaAI(bool isActive)
    {
        if (ai == null)
        {
            return;
        }
    }

    public bool IsHaveGround()
    {
        return grounds.Count > 0;
    }

    /// <summary>
    /// The agent always goes off on a bridge. After leaving a bridge it returns only in move or
    /// idle, and only if EnableAgent's height check passes.
    /// </summary>
    public void SetIsOnBridge(bool isOnBridge)
    {
        this.isOnBridge = isOnBridge;

        if (isOnBridge)
        {
            DisableAgent();

        }
        else
        {
            if (state == EnemyState.move || state == EnemyState.idle)
            {
                EnableAgent();
            }
        }
    }

    public bool IsDead()
    {

        return state == EnemyState.dead;
    }

    /// <summary>
    /// Solid, non-kinematic physics when enabled, with state set directly to idle and then to move
    /// through ActiveAI. When disabled the state becomes invalid directly, skipping SetState's side
    /// effects. Dead enemies keep their state.
    /// </summary>
    public void EnableEnemy(bool able)
    {

        if (col != null)
            col.enabled = able;

        if (body != null)
            body.isKinematic = !able;



        if (state != EnemyState.dead)
        {

            if (able)
            {
                state = EnemyState.idle;
                ActiveAI(true);
            }
            else
            {
                state = EnemyState.invalid;

            }
        }

    }

    public void EnableBodyBullet(bool able)
    {
        if (bodyBullet != null)
        {
            bodyBullet.enabled = able;
        }
    }

    /// <summary>
    /// 所有回到对象池
    /// </summary>
    public void OnEnemyAllDestroyToCache(int evtType, object param)
    {
        if (this.gameObject == null) return;
        int levelIndex = (int)param;
        if (levelIndex == this.levelIndex)
        {
            DestroySelf(true);
        }

    }
    /// <summary>
    /// The collider becomes a trigger so a dying enemy stops pushing others. Capture, timers and
    /// the player slowdown are all released.
    /// </summary>
    public void ResetEnemy()
    {
        if (col != null)
        {
            col.enabled = true;
            col.isTrigger = true;
        }
        EnableBodyBullet(false);
        ExitXifu();
        StopTimer();
        OnExitSlowDown();
    }
    /// <summary>
    /// 被攻击后 disable自己
    /// </summary>
    public void DestroySelf(bool isCache = true)
    {
        this.gameObject.SetActive(false);
        //race condition
        if (insHolder != null && insHolder.isDestroy) return;
        if (!isInit) return;
        curAiTime = 0;
        isInit = false;
        //攻击框不销毁 由body子对象回收
        ResetEnemy();
        isInit = false;
        EnableEnemy(false);
        EnableBodyBullet(false);
        ActiveAI(false);
        StopTimer();
        state = EnemyState.dead;
        DisableAgent();
        ai.Reset();
        ResetParent();
        StopAnim();
        body.velocity = Vector3.zero;
        if (this.agent != null)
        {
            this.agent.velocity = Vector3.zero;
            if (this.agent.enabled && this.agent.isOnNavMesh)
            {
                this.agent.ResetPath();
            }
        }

        ResHelper.DestroyGameObjectNoRef(this.gameObject, true);
    }
    /// <summary>
    /// Only enemies created with a birth animation play "enter"; that call then passes a callback
    /// that plays "init".
    /// </summary>
    public void PlayBirthAnim()
    {
        if (!isBirthAnim)
        {
            return;
        }
        gameObject.SetActive(true);

        PlayAnim("enter", () =>
        {
            PlayInit();
        });
    }


    public void PlayInit()
    {
        if (anim != null)
        {
            anim.Play("init");//立即回到上个动作
        }

    }
    /// <summary>
    /// Casts a ray from 0.1 above the target down for up to 3 units, hitting only layer 12.
    /// </summary>
    private bool CheckInGroundStatus(Transform target)
    {
        RaycastHit hit;
        bool inGround = true;
        if (Physics.Raycast(target.position + Vector3.up * 0.1f, Vector3.down, out hit, 3, groundMask))
        {
            inGround = true;
        }
        else
        {
            inGround = false;
        }
        return inGround;
    }

    public void Test()
    {
        if (test)
        {
            PlayInit();
        }
        else
        {
            PlayAnim("walk");
        }
        test = !test;
    }

    /// <summary>
    /// Runs only for enemies with a slowdown. Every 0.3 s it checks the player's weapon point.
    /// Inside range, the slowdown is applied once; outside, it is removed.
    /// </summary>
    public void OnAttackUpadte()
    {
        if (slowDownSpeed <= 0) return;

        curCD += Time.deltaTime;
        if (curCD < interval) return;


        curCD = 0;
        if (Player.Singleton.weaponPoint == null) return;
        Transform weaponPoint = Player.Singleton.weaponPoint.transform;

        if (weaponPoint == null) return;
        if (IsInAttackRange(weaponPoint))
        {
            if (!isAttacked)
            {
                Debug.LogError("isAttack:");
                Player.Singleton.BeHitSlowDown(enemySkillId, slowDownSpeed);
            }
            isAttacked = true;
        }
        else
        {
            OnExitSlowDown();
        }
    }

    /// <summary>
    /// Measures this enemy's offset in the weapon point's frame. Beyond 1.5 or behind it is out;
    /// within 0.5 it is in. Otherwise atan2(x, z) must be 1 radian or less. Example: a local offset
    /// of (0.6, 0, 0.8) has length 1.0, is in front, and gives 0.64 rad, so it is in range.
    /// </summary>
    public bool IsInAttackRange(Transform other)
    {
        var center = other.InverseTransformDirection(transform.position - other.position);
        if (center.magnitude > 1.5f) return false;
        float forwardDot = Vector3.Dot(center, other.InverseTransformDirection(other.forward));
        if (forwardDot < 0) return false;
        if (center.magnitude < 0.5f) return true;
        float offsetAngle = Mathf.Atan2(center.x, center.z);
        if (offsetAngle > 1) return false;
        return true;
    }

    /// <summary>
    /// While captured, the buff stays even when called.
    /// </summary>
    public void OnExitSlowDown()
    {
        if (!isAttacked) return;
        if (isInXifu) return;
        isAttacked = false;
        Player.Singleton.RemoveSkillBuff(enemySkillId, slowDownSpeed);
    }

    public void EnterXifuSlowdown()
    {
        if (slowDownSpeed <= 0) return;

        if (!isAttacked)
        {
            Debug.LogError("isAttack:");
            Player.Singleton.BeHitSlowDown(enemySkillId, slowDownSpeed);
        }
        isAttacked = true;
    }

    public void ExitXifuCancleSlowDown()
    {
        OnExitSlowDown();
    }






    /// <summary>
    /// When the capture bullet's collider separates, the capture ends; when a hitDown bullet
    /// separates, the down effect ends. A departing enemy is dropped from triggerEnemys.
    /// </summary>
    private void OnCollisionExit(Collision collision)
    {
        var bullet = collision.gameObject.GetComponent<Bullet>();
        if (bullet != null)
        {
            switch (bullet.attackType)
            {
                case AttackType.xifu:
                    ExitXifu();
                    break;
                case AttackType.hitDown:
                    isDownExit = true;
                    break;
            }

        }
        var target = collision.transform.GetComponent<Enemy>();
        if (target != null)
        {
            triggerEnemys.TryRemove(target.gameObject.GetInstanceID());
        }
    }
    /// <summary>
    /// A solid hitDown bullet uses its own hitback speed and time. Contact with a neighbour that is
    /// hit back, struggling or down, or contact while this enemy is under hit-down, stops the
    /// agent. It also copies the neighbour's state directly, skipping SetState. The neighbour is
    /// recorded when this enemy is under hit-down or the neighbour is hitback or down.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (!IsStart()) return;
        var bullet = collision.collider.GetComponent<Bullet>();
        if (bullet != null)
        {
            switch (bullet.attackType)
            {
                case AttackType.xifu:

                    break;
                case AttackType.pushStraight:
                    break;
                case AttackType.hitDown:
                    HandleDown(collision.transform, bullet.hitbackSpeed, bullet.hitbackTime);

                    break;
                case AttackType.disableAgent:
                    TrapDisable();
                    break;
            }
        }
        var target = collision.transform.GetComponent<Enemy>();
        if (target != null)
        {
            if (target.state == EnemyState.dead) return;
            //手动pause 同样pause
            if (target.ai.isSafePause)
            {
                // A manual safe pause spreads to every enemy it touches.
                ai.isSafePause = true;
            }
            if (target.state == EnemyState.hitback || target.state == EnemyState.struggle
                || target.state == EnemyState.down || !isDownExit //其他人诱龙不触发
                )
            {
                collisionEnemyCount++;
                isWaitOneFrame = true;
                DisableAgent();
                if (state != target.state)
                {
                    state = target.state;
                }
                if (isDownExit && target.state != EnemyState.hitback && target.state != EnemyState.down)
                {
                    return;
                }
                triggerEnemys[target.gameObject.GetInstanceID()] = target;

            }

        }
    }
    public void OnTriggerEnter(Collider other)
    {

        if (!IsStart()) return;

        var bullet = other.gameObject.GetComponent<Bullet>();
        if (bullet != null)
        {
            switch (bullet.attackType)
            {
                case AttackType.xifu:
                    EnterXifu(other.transform);
                    break;
                case AttackType.pushStraight:
                    HitBackSlope(other.transform, bullet.hitbackSpeed, bullet.hitbackTime);
                    break;
                case AttackType.hitDown:
                    // Trigger hitDown bullets always use force 2 over 0.5 s, not the bullet's
                    // values.
                    HandleDown(other.transform, 2f, 0.5f);
                    break;
                case AttackType.dead:
                    // The death state and the UI/removal run together, so this kill needs no
                    // delay.
                    HandleDeadState();
                    HandleDeadUI();
                    break;
                case AttackType.pushByDirection:
                    HitBackSlope(other.transform, bullet.hitbackSpeed, bullet.hitbackTime, true);
                    break;
                case AttackType.disableAgent:
                    TrapDisable();
                    break;
            }


        }
    }

    /// <summary>
    /// Sets down directly for active enemies, skipping SetState's animation and AI pause, and
    /// always disables the agent.
    /// </summary>
    public void TrapDisable()
    {
        if (IsStart())
        {
            state = EnemyState.down;
        }
        DisableAgent();
    }
    //玩家脱离触发区消失
    public void OnTriggerExit(Collider other)
    {
        // An inactive or dead enemy still releases any capture when a trigger leaves.
        if (state == EnemyState.dead || state == EnemyState.invalid)
        {
            ExitXifu();
            return;
        }

        var bullet = other.gameObject.GetComponent<Bullet>();
        if (bullet != null)
        {
            switch (bullet.attackType)
            {
                case AttackType.xifu:
                    ExitXifu();
                    break;
                case AttackType.hitDown:
                    isDownExit = true;
                    break;
            }

        }
    }
    /// <summary>
    /// The knockback direction starts as player-to-enemy in the player's frame. Past a random wall
    /// angle of 35 to 44 degrees, 89 of 99 rolls bend it toward the player's forward. Between 20
    /// degrees and the wall it is turned to within 2 degrees of forward, and under 20 it is exactly
    /// forward. With isUseBulletDir, it instead points away from the bullet.
    /// </summary>
    public void HitBackSlope(Transform other, float force = 2, float time = 0.5f, bool isUseBulletDir = false)
    {
        SetState(EnemyState.hitback);

        var dir = transform.position - Player.Singleton.transform.position;


        hitRate = force;
        var from = Player.Singleton.transform.InverseTransformDirection(dir);
        float angle = Mathf.Atan2(from.x, from.z) * Mathf.Rad2Deg;
        float wallAngle = UnityEngine.Random.Range(35, 45);
        int rate = UnityEngine.Random.Range(1, 100);
        if (isUseBulletDir)
        {
            dir = transform.position - other.transform.position;
        }
        else
        {
            if (Mathf.Abs(angle) > wallAngle)
            {
                if (rate > 10)
                {
                    // edgeAngle always ends up as ±wallAngle with the sign of angle. For angle 70 and
                    // wallAngle 40: 70 - 1*(70-40) = 40, so the rotation is a random value in [32,
                    // 42].
                    var edgeAngle = angle - Mathf.Sign(angle) * (Mathf.Abs(angle) - wallAngle);
                    // The offset angle 70 minus a rotation of 32 to 42 leaves the knockback 28 to
                    // 38 degrees off the player's forward.
                    from = Quaternion.AngleAxis(-UnityEngine.Random.Range(edgeAngle - 8, edgeAngle + 2), Vector3.up) * from;
                    dir = Player.Singleton.transform.TransformDirection(from);
                }
            }
            else
            {
                if (Mathf.Abs(angle) > 20)
                {
                    from = Quaternion.AngleAxis(-UnityEngine.Random.Range(angle - 2, angle + 2), Vector3.up) * from;
                    dir = Player.Singleton.transform.TransformDirection(from);
                }
                else
                {
                    dir = Player.Singleton.transform.forward;
                }
            }
        }

        hitbackDir = dir;

        hitbackTime = totalTime;
        float animLen = GetAnimlength("down");
        animLen = animLen - 0.5f;
        // The cooldown ends 0.5 s before the down clip does, then walking resumes unless the enemy
        // is captured.
        downCd = animLen;
        LeanTween.cancel(downTimer);
        downTimer = LeanTween.delayedCall(animLen, () =>
        {
            downCd = 0;
            if (!isInXifu)
                PlayMoveAnim();
        }).uniqueId;
        LeanTween.cancel(hitbackTimer);
        // An instant velocity change of 0.6 × force: force 2 gives 1.2.
        AddForce(hitbackDir, (hitRate * 0.6f), ForceMode.VelocityChange);
    }

    /// <summary>
    /// LeanTween ids, each -1 when no timer is pending. StopTimer cancels all three.
    /// </summary>
    int hitbackTimer = -1;
    int downTimer = -1;
    int hitdownBackTimer = -1;
    /// <summary>
    /// Each hit marks the enemy as under hit-down. Only a hit on an enemy not already down or hit
    /// back starts the down state, cooldown and knockback, so repeated hits don't restart them. The
    /// knockback sets body velocity every update to the direction × force × a value eased from 1 to
    /// 0 by easeInCubic over time. At half time with force 2 that is 1 - 0.125 = 0.875, so speed
    /// 1.75.
    /// </summary>
    public void HandleDown(Transform other, float force = 2f, float time = 0.5f)
    {
        lock (mLock)
        {
            isDownExit = false;
            if(state != EnemyState.down && state != EnemyState.hitback)
            {
                float animLen = GetAnimlength("down");
                downCd = animLen;
                SetState(EnemyState.down);

                LeanTween.cancel(downTimer);
                downTimer = LeanTween.delayedCall(animLen, () =>
               {
                   downCd = 0;
                   if (!isInXifu)
                       PlayMoveAnim();
               }).uniqueId;

                hitRate = force;
                if (hitRate > 0 && time > 0)
                {
                    var dir = transform.position - Player.Singleton.transform.position;

                    var from = Player.Singleton.transform.InverseTransformDirection(dir);
                    float angle = Mathf.Atan2(from.x, from.z) * Mathf.Rad2Deg;
                    float wallAngle = UnityEngine.Random.Range(35, 45);
                    int rate = UnityEngine.Random.Range(1, 100);
                    if (Mathf.Abs(angle) > wallAngle)
                    {
                        if (rate > 10)
                        {
                            var edgeAngle = angle - Mathf.Sign(angle) * (Mathf.Abs(angle) - wallAngle);
                            from = Quaternion.AngleAxis(-UnityEngine.Random.Range(edgeAngle - 8, edgeAngle + 2), Vector3.up) * from;
                            dir = Player.Singleton.transform.TransformDirection(from);
                        }
                    }
                    else
                    {
                        if (Mathf.Abs(angle) > 20)
                        {
                            from = Quaternion.AngleAxis(-UnityEngine.Random.Range(angle - 2, angle + 2), Vector3.up) * from;
                            dir = Player.Singleton.transform.TransformDirection(from);
                        }
                        else
                        {
                            dir = Player.Singleton.transform.forward;
                        }
                    }

                    hitbackDir = dir;

                    LeanTween.cancel(hitdownBackTimer);
                    hitdownBackTimer = LeanTween.value(1f, 0f, time).setOnUpdate((float val) =>
                    {
                        body.velocity = hitbackDir.normalized * val * hitRate;
                        if (val <= 0)
                        {
                            hitdownBackTimer = -1;
                        }

                    }).setEase(LeanTweenType.easeInCubic).uniqueId;
                }
            }
           
        }
    }

    public void addUpdateForce()
    {


    }


}
