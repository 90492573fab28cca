/*
 * Moves a rigidbody character across the ground and drives its legacy Animation component.
 * Movement goes through Rigidbody.MovePosition or direct transform writes (chosen by UseBodyMove),
 * through setting velocity, or through a LeanTween-driven lerp. Move and MoveByVelocity first turn
 * the character toward the direction with ApplyExtraTurnRotation. SetCurSpeed keeps the walk
 * animation's playback speed in step with curSpeed. After SlowDown, Update lowers curSpeed each
 * frame and drifts the character forward until it nearly stops. Init fills in the rigidbody, the
 * animation and the walk state, so it must run before the moves and animation calls that use them.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Linq;

public class Character : MonoBehaviour
{
 
    public int radius = 100;
    public int testId;
    public int id;
    /// <summary>
    /// Speed at which the walk animation plays at its normal rate. curSpeed is divided by this
    /// value.
    /// </summary>
    public float animBaseSpeed = 2;
    [Range(0, 1)]
    [SerializeField]
    public float trunRate = 0.5f; // controls how fast the character turns
    [SerializeField]
    float movingTurnSpeed = 360;
    [SerializeField]
    float stationaryTurnSpeed = 180;
    [SerializeField]
    float turnSpeedMultiplier = 1;
    [Range(1f, 4f)]
    [SerializeField]
    float gravityMultiplier = 2f;
    [SerializeField]
    float moveSpeedMultiplier = 1f;
    [SerializeField]
    float animSpeedMultiplier = 1f;
    [Range(0.1f, 999f)]
    [SerializeField]
    public float movingSpeed = 3f;
    [Range(0.1f, 999f)]
    [SerializeField]
    public float velocitySpeed = 25f;
    /// <summary>
    /// Speed used by MoveByVelocity. Init sets it from velocitySpeed.
    /// </summary>
    float curVelocitySpeed = 0;
    bool isSlowDown = false;
    /// <summary>
    /// Amount curSpeed drops each frame while slowing down, set by SlowDown.
    /// </summary>
    float slowRate = 0.01f;
    public float curSpeed = 0;
    public Rigidbody body;
    public Animation anim;
    const float k_Half = 0.5f;
    CapsuleCollider m_Capsule;
    float m_CapsuleHeight;
    Vector3 m_CapsuleCenter;
    Vector3 m_GroundNormal = Vector3.up;

    
    float turnCount = 0;
    public bool isDead;
    private bool UseBodyMove = true;

    /// <summary>
    /// Walk state whose speed SetAnimMoveRate adjusts. It stays null when there is no Animation.
    /// </summary>
    public AnimationState moveState;
    float lerp_speed = 0.5f;
    float lerp_tm = 0.3f;

    Vector3 preDir = Vector3.zero;
    float intervalAngle;
    int count;
    public virtual void Start()
    {
    }

    public void SetUseBodyMove(bool isTrue)
    {
        this.UseBodyMove = isTrue;
    }

    public virtual void Init()
    {
        // A non-positive moving speed falls back to 3.
        if (movingSpeed <= 0)
        {
            movingSpeed = 3;
        }
        if (body == null)
        {
            body = GetComponent<Rigidbody>();
        }
        if (anim == null)
        {
            anim = GetComponentInChildren<Animation>();
        }
        if (anim != null)
        {
            moveState = anim["walk"];
        }
        
        curVelocitySpeed = velocitySpeed;
    }

    public int LeanMove(Vector3 to, float time, Func<bool> cancelAtion, Action onCmp, LeanTweenType ease)
    {
        // The move starts from the rigidbody's current position.
        Vector3 from = body.position;
        return LeanMove(from, to, time, cancelAtion, onCmp, ease);
    }

    public int LeanMove(Vector3 from, Vector3 to, float time, Func<bool> cancelAtion, Action onCmp, LeanTweenType ease)
    {
        return LeanTweenExt.MoveBody(transform, time, (val) =>
        {
            // Both ends take the current height on every step, so only x and z are tweened and the
            // height is kept.
            from.y = transform.position.y;
            to.y = transform.position.y;
            Vector3 pos = Vector3.Lerp(from, to, val);
            transform.position = pos;
        }, cancelAtion, onCmp, ease);
    }

    public void AddForce(Vector3 dir, float force, ForceMode mode = ForceMode.VelocityChange)
    {
        // The force is horizontal and its size does not depend on the length of dir.
        dir.y = 0;
        body.AddForce(dir.normalized * force, mode);
    }

    void MoveUpdate(float time)
    {
    }

    public void MoveTo(Vector3 pos)
    {
        transform.position = pos;
    }

    public void SlowDown()
    {
        isSlowDown = curSpeed > 0;
        // Slows by curSpeed/37 per frame, but never by less than the fixed timestep. For example,
        // curSpeed 3.7 drops by 0.1 per frame and nears zero after about 37 frames.
        slowRate = Mathf.Max(Time.fixedDeltaTime, curSpeed / 37f);
    }

    public void MoveSpeed(Vector3 worldMove, float speed)
    {
        SetCurSpeed(speed);
        Move(worldMove, Time.fixedDeltaTime);
    }

    public void Move(Vector3 worldMove, float delta)
    {
        // Any direct move cancels a slowdown in progress.
        isSlowDown = false;
        ApplyExtraTurnRotation(worldMove);
        worldMove.Normalize();
        // y is zeroed after normalising, so a sloped input gives a step shorter than delta *
        // curSpeed.
        worldMove.y = 0;
        if (UseBodyMove)
        {
            // Moves delta * curSpeed along the direction. For example, curSpeed 3 with a 0.02 s
            // step moves 0.06 units.
            body.MovePosition(transform.position + worldMove * delta * curSpeed);
        }
        else
        {
            transform.position += worldMove * delta * curSpeed;
        }
    }

    public void MoveByVelocitySpeed(Vector3 worldMove, float speed)
    {
        this.curVelocitySpeed = speed;
        MoveByVelocity(worldMove);
    }

    public void MoveByVelocity(Vector3 worldMove)
    {
        worldMove.y = 0;
        worldMove.Normalize();
        ApplyExtraTurnRotation(worldMove);
        // Replaces the whole velocity, so the vertical component becomes zero.
        body.velocity = worldMove * curVelocitySpeed;
    }

    public void ApplyExtraTurnRotation(Vector3 move)
    {
        // help the character turn faster (this is in addition to root rotation in the animation)
        // A zero direction has no facing to turn to, so the facing is kept.
        if (move == Vector3.zero)
        {
            return;
        }
        if (move.magnitude > 1f)
            move.Normalize();

        Quaternion rotation = Quaternion.LookRotation(move, Vector3.up);
        // In local space, Atan2(x, z) is the signed angle from the facing to the move direction.
        move = transform.InverseTransformDirection(move);
        float turnAmount = Mathf.Atan2(move.x, move.z);

        float rateMin = 5;
        float rateMax = 50f;
        // The DebugTool strings override the minimum rate, the maximum rate and the exponent when
        // they are set. If parsing fails, TryParse sets the value to 0.
        if (!string.IsNullOrEmpty(DebugTool.Singleton.turnMin))
        {
            float.TryParse(DebugTool.Singleton.turnMin, out rateMin);
        }
        if (!string.IsNullOrEmpty(DebugTool.Singleton.turnMax))
        {
            float.TryParse(DebugTool.Singleton.turnMax, out rateMax);
        }
        // 1 when the direction is straight ahead, 0 when it points directly behind.
        float turnRate = (180 - Mathf.Abs(turnAmount * Mathf.Rad2Deg)) / 180;
        int accelerate = 7;
        if (!string.IsNullOrEmpty(DebugTool.Singleton.turnAccelerate))
        {
            int.TryParse(DebugTool.Singleton.turnAccelerate, out accelerate);
        }
        // The power curve keeps wide turns slow. At 90 degrees, 0.5^7 ≈ 0.008 gives a rate of
        // about 5.35; straight ahead gives 50.
        float rateTurn = Mathf.Lerp(rateMin, rateMax, Mathf.Pow(turnRate, accelerate));
        // The Slerp factor is fixedDeltaTime * rateTurn. At 0.02 s a rate of 50 gives 1 (full
        // snap), while 5.35 gives about 0.107.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.fixedDeltaTime * rateTurn);
        
    }

    public void SetAnimator(string name)
    {
    }

    public void StopAnim()
    {
        if (anim != null)
        {
            anim.Stop();
        }
    }

    public int PlayAnim(string animName, Action endAction = null, float fadeLength = 0.3f, bool isRewind = false, float loopDelay = 1, float endFadeLength = 0.3f)
    {
        if (anim != null)
        {
            AnimationClip clip = anim.GetClip(animName);
            if (clip != null)
            {
                // With isRewind, a clip that is already playing restarts from its beginning before
                // the crossfade.
                if (isRewind)
                {
                    if (anim.IsPlaying(animName))
                    {
                        anim.Rewind();
                        anim.CrossFade(animName, fadeLength);
                    }
                    else
                    {
                        anim.CrossFade(animName, fadeLength);
                    }
                }
                else
                {

                    if (!anim.IsPlaying(animName))
                        anim.CrossFade(animName, fadeLength);
                }


                if (endAction != null)
                {
                    float timeLength = Mathf.Max(0, GetAnimlength(animName));
                    if (clip.wrapMode == WrapMode.Loop)
                    {
                        // For looping clips, a loopDelay outside (-0.01, 0] replaces the clip
                        // length as the wait; values inside that range keep the clip length.
                        if (!(loopDelay > -0.01f && loopDelay <= 0))
                        {
                            timeLength = loopDelay;
                        }
                    }
                    // The callback fires endFadeLength before the end. For example, a 1 s clip
                    // with the default 0.3 fires after 0.7 s. The tween id is returned so the
                    // caller can cancel it; -1 means nothing was scheduled.
                    if (timeLength > 0)
                        return LeanTween.delayedCall(timeLength - endFadeLength, endAction).uniqueId;
                    else
                        return -1;
                }
            }
        }
        return -1;
    }

    public void CrossFade(string animName, float fadeLength)
    {
        anim.CrossFade(animName, fadeLength);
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
        // A missing Animation or clip yields 0.5 s.
        return 0.5f;
    }


    public void SetCurSpeed(float speed)
    {
        curSpeed = speed;
        // For example, speed 4 with animBaseSpeed 2 plays the walk at double speed.
        SetAnimMoveRate(curSpeed / animBaseSpeed);
    }

    void CheckGroundStatus()
    {
    }

    public virtual void Update()
    {
        if (isSlowDown)
        {
            // Drops by slowRate each frame, not scaled by frame time.
            SetCurSpeed(curSpeed - slowRate);

            // The walk animation stops once the speed is near zero.
            if (curSpeed <= 0.01f)
            {
                isSlowDown = false;
                if (anim != null && anim.IsPlaying("walk"))
                    StopAnim();
            }
            // Drifts forward at half the current speed per second.
            Vector3 forwar = transform.position + transform.forward * Time.deltaTime * curSpeed * 0.5f;
            MoveTo(forwar);
        }
    }

    public void StopMove(float rate = 0.01f)
    {
    }

    public void StopSlowDown()
    {
        isSlowDown = false;
    }

    //设置角色的移动的效果
    public void SetAnimMoveRate(float rate)
    {
        if (moveState != null)
        {
            // Negative rates are clamped to zero, so the walk never plays backwards.
            moveState.speed = Mathf.Max(0, rate);
        }
    }

    public void SetAnimBaseSpeed(float speed)
    {
        // Stores the new base and resets the speed of every state to 1.
        animBaseSpeed = speed;
        if (anim != null)
        {
            foreach (AnimationState item in anim)
            {
                item.speed = 1;
            }
        }
    }

    public void ResetAni(string name, float time)
    {
        if (anim == null)
        {
            return;
        }
        AnimationState state = anim[name];
        anim.Play(name);
        // Plays the clip, jumps to time, samples that pose and disables the state, which leaves
        // the character frozen on that frame.
        state.time = time;
        anim.Sample();
        state.enabled = false;
    }
}
