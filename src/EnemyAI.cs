/*
 * Drives one enemy's movement on a fixed-step timer. In the start state it waits until the player
 * is within attackDis, then follows the player's followNode. It steers with the NavMeshAgent on
 * the ground and by direct velocity while on a bridge, and it can also walk back to a recorded
 * birthplace. The AI's own state works alongside the Enemy unit's state, and steering runs only
 * when both allow it and the battle is running. SetDes handles the player's safe area and drops
 * back to the start state when the destination is beyond lostTargetDistance. GameOver stops the
 * agent and idles the unit.
 */
using UnityEngine;
using UnityEngine.AI;
using Data.Beans;
using Data.Containers;
using DG.Tweening;
using UnityEngine.Events;

//enemy ai
public class EnemyAI : MonoBehaviour
{
    /// <summary>
    /// FixedUpdate acts on start, followTarget and backBirthplace. Invalid stops all updates, and
    /// noOption and hunt have no branch here.
    /// </summary>
    public enum EnemyAIState
    {
        invalid,
        start, 
        backBirthplace,
        followTarget,
        noOption,
        hunt,
    }

    /// <summary>
    /// Layer 12 only; FindPos casts its downward ray against it.
    /// </summary>
    LayerMask mask = (1 << 12);
    
    public float fieldOfViewAngle = 110f;           
    public float radius;
    public bool playerInSight;
    Vector3 targetPos;
    Vector3 direction;
    public Vector3 prePos = Vector3.zero;
    bool isMoveToPos;
    RaycastHit hit;
    NavMeshHit navHit;
    [HideInInspector]
    public int lostTargetDistance = 12;
    /// <summary>
    /// Layer 9. The capsule check tests against it when an isAIMoveBack enemy is close to its
    /// target.
    /// </summary>
    LayerMask weaponMask = (1 << 9);
    RaycastHit weaponHit;
    public bool isSafePause;
    bool isPause;
    public float attackDis = 6f;
    public EnemyAIState state = EnemyAIState.invalid;
    public Transform target = null;
    public Enemy unit;
    public Transform backLeftNode;
    public Transform backRightNode;
    /// <summary>
    /// Accumulates fixed time. An AI step runs once it reaches the interval chosen in FixedUpdate,
    /// and it is then cleared.
    /// </summary>
    float curAiTime = 0;
    float aiInterval = 0.3f;
    bool isAttack;
    bool isCheck;
    Vector3 birthplace;

    /// <summary>
    /// Returns 1 when a layer-12 collider lies within 0.1 units below the chosen point, and 0
    /// otherwise or when there is no target.
    /// </summary>
    public int FindPos()
    {
        if (target == null)
        {
            return 0;
        }
        // The int Random.Range gives 15 to 49, so the step is 0.15 to 0.49 units toward the
        // target. Example: a roll of 30 gives 0.3. Zeroing y afterwards shortens the step when the
        // target is higher or lower.
        direction = (target.position - transform.position).normalized * Random.Range(15, 50) * 0.01f;
        direction.y = 0;
        targetPos = transform.position + direction;
        isMoveToPos = false;
        int count = 0;
        while (true)
        {
            count++;
            if (Physics.Raycast(targetPos, -Vector3.up, out hit, 0.1f, mask))
            {
                isMoveToPos = count > 1;
                return count;
            }
            count++;
            break;
        }
        return 0;
    }

    public void SetDes(Vector3 pos)
    {
        if (unit.agent!=null)
        {
            if (unit.agent.enabled&& unit.agent.isOnNavMesh)
            {
                // While the player is in a safe area, the enemy aims at that area's target instead
                // of the point it was given.
                bool isInSafeArea = Player.Singleton.isInSafeArea;
                if (isInSafeArea)
                {
                    pos = Player.Singleton.safeAreatarget.position;
                }
                float distance = (pos - transform.position).magnitude;
                // Too far away: it returns to the start state, which stops the agent and clears
                // its path, instead of chasing.
                if (distance > lostTargetDistance)
                {
                    SetStateToCheck();
                    return;
                }
 
                bool isAgentPause = false;
                if (isInSafeArea)
                {
                    if (distance > 0.1f || distance > 2f)
                    {
                        isAgentPause = false;
                        unit.agent.isStopped = false;
                        SetSafeAreaPause(false);
                    }
                    else
                    {
                        // Within 0.1 units, the agent is held if its remaining path is at most 2
                        // units or a safe-area pause is already on.
                        if (unit.agent.remainingDistance <= 2f)
                        {
                            isAgentPause = true;
                        }
                        if (isSafePause)
                        {
                            isAgentPause = true;
                        }
                    }
                    if (isAgentPause)
                    {
                        SetSafeAreaPause(true);
                    }
                }
                
                // A held agent gets neither a new destination nor the walk animation.
                if (!isAgentPause)
                {
                    unit.agent.SetDestination(pos);
                    unit.ToWalkAnim();
                }
                // The agent is fully stopped only when all of these hold: body and agent speeds
                // are both at most 0.1, it is within 0.1 of the point, it is in a safe area with
                // the pause on, and at most 1.5 units of path remain.
                if (Mathf.Max(unit.body.velocity.magnitude, unit.agent.velocity.magnitude) <=0.1f && distance <= 0.1f && isInSafeArea && isSafePause &&unit.agent.remainingDistance <= 1.5f)
                {
                    unit.agent.isStopped = true;
                }
                prePos = pos;
            }
        }
    }

    /// <summary>
    /// On a bridge the enemy is pushed by velocity toward the target instead of being routed
    /// through the NavMeshAgent.
    /// </summary>
    public void UpdateFollowTarget()
    {
        if (unit.isOnBridge)
        {
            UpdateFollowTargetByTranslate();
        }
        else
        {
            UpdateFollowTargetByAgent();
        }
    }
    
    public void UpdateFollowTargetByAgent()
    {
        if (target == null)
        {
            return;
        }
        Vector3 toTarget = target.position - transform.position;
        toTarget.y = 0;
        // Within 2.5 units, an isAIMoveBack enemy checks whether it stands in front of the target
        // (the dot product is negative) with a layer-9 collider along the capsule between them. If
        // so, it heads for the nearer back node; otherwise it goes straight for the target.
        if (unit.isAIMoveBack)
        {
            if (toTarget.magnitude > 2.5f)
            {
                SetDes(target.position);
            }
            else
            {
                if (Vector3.Dot(target.forward, toTarget) < 0)
                {
                    // The capsule radius is the body radius plus 0.1, and trigger colliders are
                    // ignored.
                    bool isHit = Physics.CheckCapsule(transform.position, target.position, unit.bodyRadius + 0.1f, weaponMask, QueryTriggerInteraction.Ignore);
                    if (isHit)
                    {
                        if (Vector3.Distance(transform.position, backLeftNode.position) < Vector3.Distance(transform.position, backRightNode.position))
                        {
                            SetDes(backLeftNode.position);
                        }
                        else
                        {
                            SetDes(backRightNode.position);
                        }
                    }
                    else
                    {
                        SetDes(target.position);
                    }
                }
                else
                {
                    SetDes(target.position);
                }
            }
        }
        else
        {
            // Otherwise the destination is refreshed whenever the target is more than 0.1 units
            // away on the horizontal plane.
            if (toTarget.magnitude > 0.1f)
            {
                SetDes(target.position);
            }
        }
    }

    public void UpdateFollowTargetByTranslate()
    {
        if (target != null)
        {
            Vector3 toTarget = target.position - transform.position;
            toTarget.y = 0;
            // Within 0.2 units horizontally, no push is applied.
            if (toTarget.magnitude > 0.2f)
            {
                unit.MoveByVelocitySpeed(toTarget, unit.velocitySpeed);
            }
        }
    }

    public void UpdateMoveBack()
    {
        Vector3 toBirthplace = birthplace - transform.position; 
        toBirthplace.y = 0;
        // birthplace is the zero vector until SetBirth runs. Once the enemy is within 0.1 units
        // horizontally, the AI turns invalid and FixedUpdate does nothing more until the state is
        // set again.
        if (toBirthplace.magnitude > 0.1f)
        {
            unit.Move(toBirthplace, Time.deltaTime);
        }
        else if (true)
        {
            SetState(EnemyAIState.invalid);
        }
    }

    void Start()
    {
        radius = GetComponent<CapsuleCollider>().radius;
        // EventID.GameOver triggers OnGameOver; OnDestroy removes the same pairing, and the two must stay
        // matched.
        SingletonTemplate<EventDispatcher>.Singleton.AddListener(EventID.GameOver, OnGameOver);
    }

    public void OnGameOver(int evtId, object para)
    {
        StopAIMove();
    }

    public void OnGameStart(int evtId, object para)
    {
        StartMove();
    }


    public void StartMove()
    {
        // Only idle or moving units are restarted; a unit in any other state is left as it is.
        if (unit.state == Enemy.EnemyState.idle || unit.state == Enemy.EnemyState.move)
        {
            if (unit != null)
            {
                if (unit.agent != null)
                {
                    unit.agent.isStopped = false;
                }
            }
            unit.SetState(Enemy.EnemyState.move);
        }
    }

    public void StopAIMove()
    {
        if (gameObject == null)
        {
            return;
        }
        if (unit != null)
        {
            if (unit.agent != null)
            {
                if (unit.agent.enabled)
                {
                    unit.agent.isStopped = true;
                }
            }
        }
        unit.SetState(Enemy.EnemyState.idle);
    }

    private void FixedUpdate()
    {
        
        // The gates run in order: paused, battle not running, AI invalid, unit missing or invalid.
        // Only when all of them pass does the timer advance.
        if (isPause)
        {
            return;
        }
        if (PushGameCtr.Singleton.state != BattleState.Running)
        {
            return;
        }

        if (state == EnemyAIState.invalid)
        {
            return;
        }
        if (unit == null || unit.state == Enemy.EnemyState.invalid)
        {
            return;
        }
        curAiTime += Time.fixedDeltaTime;

        // With aiInterval 0.3 and a 0.02 s fixed step, a ground enemy acts about every 15th step.
        // On a bridge the interval is 0, so it acts on every step.
        float interval = unit.isOnBridge ? 0 : aiInterval;
        if (curAiTime < interval)
        {
            return;
        }
        curAiTime = 0;
        if (state == EnemyAIState.start)
        {
            // isCheck is set by OnEnable and cleared by OnDisable and Reset. After a Reset, the
            // start state does nothing until the object is enabled again.
            if (!isCheck)
            {
                return;
            }
            isAttack = IsInAttack();
            if (isAttack)
            {
                if (unit.isAIMoveBack)
                {
                    // Back nodes are copied only for isAIMoveBack units, the only ones that read
                    // them.
                    backLeftNode = Player.Singleton.backLeftNode.transform;
                    backRightNode = Player.Singleton.backRightNode.transform;
                }
                // Puts the rigidbody to sleep before the agent's path is reset and following
                // begins.
                unit.body.Sleep();
                SetTarget(Player.Singleton.followNode.transform);
                StartAgent();
                // Execution continues into the checks and switch below, so following can begin in
                // this same step.
                SetState(EnemyAIState.followTarget);
                if (unit.state == Enemy.EnemyState.idle)
                {
                    unit.SetState(Enemy.EnemyState.move);
                }
            }
        }
        if (Player.Singleton == null || Player.Singleton.state == Player.PlayerState.dead || Player.Singleton.state == Player.PlayerState.invalid)
        {
            return;
        }
        // Only a moving unit is steered. An idle unit, as StopAIMove leaves it, keeps its AI state
        // but is not steered.
        if (unit.state != Enemy.EnemyState.move)
        {
            return;
        }
        switch (state)
        {
            case EnemyAIState.backBirthplace:
                UpdateMoveBack();
                break;
            case EnemyAIState.followTarget:
                UpdateFollowTarget();
                break;
        }

    }

    void StartAgent()
    {
        if (unit.agent != null)
        {
            if (unit.agent.isOnNavMesh)
            {
                // Clears any old route before unstopping, so the agent moves only after the next
                // SetDes.
                unit.agent.ResetPath();
                unit.agent.isStopped = false;
            }
        }    
    }

    public void StopAgentMove()
    {
        if (unit.agent != null)
        {
            if (unit.agent.enabled && unit.agent.isOnNavMesh)
            {
                unit.agent.isStopped = true;
                unit.agent.ResetPath();
            }
        }
    }

    /// <summary>
    /// Back in the start state, FixedUpdate watches attackDis again before following resumes.
    /// </summary>
    public void SetStateToCheck()
    {
        SetState(EnemyAIState.start);
        StopAgentMove();
    }

    public void LookAtTarget(Vector3 point)
    {
        Vector3 lookPoint = new Vector3(point.x, transform.position.y, point.z);
        transform.LookAt(lookPoint);
    }

    public void MoveToTarget()
    {
    }

    public void StartAI()
    {
        SetState(EnemyAIState.start);
    }

    public void StopAI()
    {
        SetState(EnemyAIState.invalid);
    }

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    public void SetState(EnemyAIState state) 
    {
        this.state = state;
    }

    private void OnDestroy()
    {
        // Cancels any LeanTween tweens on this object.
        LeanTween.cancel(gameObject);
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener(EventID.GameOver, OnGameOver);
    }

    private void OnEnable()
    {
        isCheck = true;
    }

    private void OnDisable()
    {
        // Clearing the timer makes a re-enabled enemy wait a full interval before its next step.
        curAiTime = 0;
        isCheck = false;
    }

    /// <summary>
    /// Uses full 3D distance to the player's root, unlike the flattened distances used while
    /// following.
    /// </summary>
    public bool IsInAttack()
    {
        if (Player.Singleton == null || Player.Singleton.state == Player.PlayerState.invalid || Player.Singleton.state == Player.PlayerState.dead)
        {
            return false;
        }
        return Vector3.Distance(Player.Singleton.transform.position, transform.position) <= attackDis;
    }

    public void SetPause(bool isPause)
    {
        this.isPause = isPause;
    }

    public void SetSafeAreaPause(bool isSafePause)
    {
        this.isSafePause = isSafePause;
    }

    public void SetBirth()
    {
        birthplace = transform.position;
    }

    /// <summary>
    /// Afterwards the AI is invalid and has no target. Both StartAI and a re-enable, which sets
    /// isCheck, are needed before it reacts to the player again.
    /// </summary>
    public void Reset()
    {
        isSafePause = true;
        isPause = false;
        target = null;
        backLeftNode = null;
        backRightNode = null;
        isAttack = false;
        curAiTime = 0;
        isCheck = false;
        SetState(EnemyAIState.invalid);
    }
}
