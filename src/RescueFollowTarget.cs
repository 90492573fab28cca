/*
 * Moves a follower, each physics step, toward a point offset from a target in the target's own
 * frame. While the target moves, the follower eases toward that point with rising speed and copies
 * the target's rotation. Once the target stands still and the follower is within 0.05, the
 * follower wanders: it picks a point within 1 unit of its last follow position, waits briefly,
 * bobs vertically and drifts toward the point. Target movement of more than 0.01 in a step ends
 * the wandering.
 */
using UnityEngine;

public class RescueFollowTarget : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;

    public bool isFollow = true;

    /// <summary>
    /// Exponent applied to the distance ratio in FollowTarget.
    /// </summary>
    public int powCount = 1;

    public float minSpeed = 1;

    public float maxSpeed = 100f;

    public float followSmooth = 10f;

    public float maxDis = 1f;

    void Start()
    {
    }

    public void SetTarget(Transform target, Vector3 offset,bool isFollow = true)
    {
        this.target = target;
        this.offset = offset;
        this.isFollow = isFollow;
    }

    private bool isFirstRandom = true;
    private Vector3 prePos;
    private float curSpeed;
    private bool isRandomMove;
    private bool isIdle;
    private float addSpeed;
    // 每帧刷新
    void FixedUpdate()
    {
        if (!isFollow)
        {
            return;
        }

        if (target == null)
        {
            return;
        }

        // TransformDirection rotates the offset by the target's rotation, so the offset turns with
        // the target.
        var worldOffset = target.TransformDirection(offset);
        // prePos is updated only while following, so during wandering the target is compared with
        // where it was when following stopped.
        var curTargetIsMove = (prePos - target.position).magnitude > 0.01f; //判断目标是否移动
        if (curTargetIsMove)
        {
            isRandomMove = false;
        }
        float dis = 0;
        if (!curTargetIsMove)
        {
            if (isRandomMove)
            {
                RandomMove();
                return;
            }
            else
            {
                dis = (target.position + worldOffset - transform.position).magnitude;
                //判定距离目标跟随目标位置是否小于0.05，此时随机移动
                if (dis <= 0.05f)
                {
                    // Speed is reset to its minimum whenever the follower settles, so the next
                    // follow starts slowly.
                    curSpeed = minSpeed; // 重置速度，使下次动起来的时候比较舒服
                    addSpeed = 0; //重置速度，使下次动起来的时候比较舒服
                    
                    RandomMove();
                    return;
                }
            }
        }
        else
        {
            dis = (target.position + worldOffset - transform.position).magnitude;
        }

        isFirstRandom = true;
        FollowTarget(worldOffset, dis);
    }

    public void FollowTarget(Vector3 worldOffset, float dis)
    {
        // With dis 0.5, maxDis 1, powCount 1, followSmooth 10 and a 0.02 step, the increment is at
        // least 0.1. Because of Max, addSpeed never falls while following, so speed keeps growing
        // until maxSpeed.
        var per = Mathf.Clamp(dis / maxDis, 0.05f, 1f); //调节跟随速度对距离的敏感度
        addSpeed = Mathf.Max(addSpeed,Time.fixedDeltaTime  * followSmooth * Mathf.Pow(per, powCount));
        curSpeed = Mathf.Clamp(curSpeed + addSpeed, minSpeed, maxSpeed);
        // Lerp clamps its factor to 1, so from speed 50 at a 0.02 step the follower snaps onto the
        // point.
        transform.position =
            Vector3.Lerp(transform.position, target.position + worldOffset, Time.fixedDeltaTime * curSpeed);
        
        transform.rotation = target.rotation;
        prePos = target.position;
        // The last follow position becomes the center of later wandering.
        randomCenter = transform.position;
    }

    public float smoothY = 250f;
    public float maxY = 0.1f;
    private Vector3 randomPos;
    private Vector3 randomCenter;
    private float curTime;
    private float waitTime;
    private float angle;
    public void RandomMove()
    {
        isRandomMove = true;
        // True on the first wandering step or once the follower is within 0.01 of the wander
        // point, so a new point is chosen then.
        if (isReach())
        {
            ChangePos();
            if (isFirstRandom)
            {
                isFirstRandom = false;
            }
        }

        // 模拟陀螺仪
        if (curTime <= waitTime)
        {
            curTime += Time.fixedDeltaTime;
            return;
        }
        if (isIdle)
        {
            return;
        }
        MoveIdle();
        // The bob sets the height first, then the follower moves 2×step of the way toward the
        // wander point.
        transform.position =
            Vector3.Lerp(transform.position, randomPos, Time.fixedDeltaTime * 2f);
    }

    public void MoveIdle()
    {
        Vector3 pos = transform.position;
        angle += Time.deltaTime * smoothY;
        // Mathf.Deg2Rad converts degrees to radians. The bob is maxY × sin(angle), so with the
        // defaults it is ±0.1 units, with a period of 360/250 ≈ 1.44 seconds.
        float bob = Mathf.Sin(Mathf.Deg2Rad * angle) * maxY;
        pos.y = randomCenter.y+bob;
        transform.position = pos;
    }
    
    public void ChangePos()
    {
        // 随机开启抖动
        randomPos = randomCenter + Random.onUnitSphere;
        // Waits 0 to 0.5 s before moving toward the new point.
        waitTime = Random.Range(0, 0.5f);
        curTime = 0;
        angle = 0;
    }

    bool isReach()
    {
        // isFirstRandom forces a new point on entry into wandering; FixedUpdate sets it back to
        // true whenever following resumes.
        return (transform.position - randomPos).magnitude <= 0.01f ||isFirstRandom ;
    }
}
