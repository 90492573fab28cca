/*
 * Drives a Rigidbody character from a direction input. Move normalizes the input, turns the body
 * toward it, takes a ground check and sets the velocity. InitComp finds the body and the animation
 * component among the children when none is assigned in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(Rigidbody))]
public class BodyMove : MonoBehaviour
{
    public float speed = 10.0f;
    public int powCount = 7;
    public float turnMin = 5;
    public float turnMax = 50;

    float m_JumpPower = 10f;

    public bool isFixedUpdate;
    public Animation anim;
    public Animator animator;
    public Rigidbody body;

    public AnimationState moveState;
    

    Vector3 groundNormal;
    [HideInInspector]
    public bool isGround;
    [HideInInspector]
    public bool isCrouching;
    [HideInInspector]
    public bool isJumping;

    void Start()
    {
        InitComp();
    }

    /// <summary>
    /// An Animator is only looked for when no legacy Animation is assigned or found.
    /// </summary>
    public void InitComp() {
        if (body == null) {
            body = GetComponentInChildren<Rigidbody>();
        }

        if (anim == null) {
            anim = GetComponentInChildren<Animation>();
        }

        if (anim == null && animator == null) {
            animator = GetComponentInChildren<Animator>();
        }
    }

    public void Move(Vector3 move, bool crouch, bool jump)
    {
        move.Normalize();
        ApplyExtraTurnRotation(move);
        CheckGroundStatus();
        move = Vector3.ProjectOnPlane(move, groundNormal);

        if (isGround)
        {
            moveGround(move, crouch, jump);
        }
        else
        {
            moveAir();
        }

        PlayMoveAnim();
       
        ScaleCapsuleForCrouching(crouch);
    }

    void moveGround(Vector3 localMove, bool crouch, bool jump) {

        if (isGround) {
            // Only the horizontal velocity is replaced; the vertical part is kept so gravity and
            // jumps carry on.
            Vector3 velocity = localMove.normalized * speed;
            velocity.y = body.velocity.y;
            Debug.LogError("speed:" + velocity + " " + velocity.magnitude);
            body.velocity = velocity;

        }
        // A jump sets the upward speed directly to m_JumpPower, and a crouch suppresses it.
        if (jump && !crouch) {
            body.velocity = new Vector3(body.velocity.x, m_JumpPower, body.velocity.z);
        }
    }

    void moveAir() {

        body.velocity = new Vector3(body.velocity.x, m_JumpPower, body.velocity.z);
    }

    public void ApplyExtraTurnRotation(Vector3 move)
    {
        // A zero input has no direction to turn to, so the facing is kept.
        if (move == Vector3.zero) {
            return;
        }
        if (move.magnitude > 1f) {
            move.Normalize();
        }

        
        Quaternion rotation = Quaternion.LookRotation(move, Vector3.up);

        // The target direction is put in local space, so atan2(x, z) gives its angle from the
        // current forward, from -180 to 180 degrees.
        move = transform.InverseTransformDirection(move);

        var atan = Mathf.Atan2(move.x, move.z);
        var abs = Mathf.Abs(atan * Mathf.Rad2Deg);
        // per is 1 when the target is straight ahead and 0 when it is directly behind.
        var per = (180.0f - abs) / 180f;
        var pow = Mathf.Pow(per, powCount);
        // Small corrections turn fast and large ones slowly: at 90 degrees per is 0.5, 0.5^7 ≈
        // 0.0078, and turn ≈ 5 + 45 × 0.0078 ≈ 5.35. Straight ahead it gives 50.
        var turn = Mathf.Lerp(turnMin, turnMax, pow);
        // The slerp step scales with fixedDeltaTime; with 0.02 and turn 50, each call covers 100%
        // of the remaining angle, and with turn 5.35 it covers about 11%.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.fixedDeltaTime * turn);
    }

    public void PlayMoveAnim()
    {
        anim.PlayAnim("walk02", 0.3f);
    }

    void ScaleCapsuleForCrouching(bool isHandleCrouch)
    {
    }

    public virtual void Update() {
        
    }

    public void CheckGroundStatus()
    {
        // Every call counts the body as grounded, so Move always takes the ground branch.
        isGround = true;
    }

    public void UpdateAnim() {
        UpdateAnimation();
        UpdateAnimator();
    }

    public void UpdateAnimation() {
        if (anim == null)  {
            return;
        }
    }

    public void UpdateAnimator() {
        if (animator == null) {
            return;
        }
    }
}
