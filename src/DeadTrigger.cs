/*
 * Tracks which ground objects an Enemy is touching, and decides whether an enemy that leaves this
 * object dies or falls. Entering adds this object to the enemy's grounds, and leaving removes it.
 * Unless isInXifu is set, a short downward ray checks for ground under the enemy. Only when no
 * tracked grounds remain and the ray misses does it enter the dead state, with
 * DelayHandleDeadUI(2).
 */
using UnityEngine;

public class DeadTrigger : MonoBehaviour
{
    private float dis = 4f;
    private LayerMask groundMask = 4096;

    public void Start()
    {

    }

    public void OnCollisionExit(Collision other)
    {
        var target = other.transform.GetComponent<Enemy>();
        if (target != null)
        {
            target.grounds.TryRemove(this.gameObject);

            if (!target.isInXifu)
            {
                //extra check, sometimes the enemy is moved by object.
                var inGround = CheckInGroundStatus(target.transform);
                var haveGround = target.IsHaveGround();
                if (!haveGround && !inGround)
                {
                    target.HandleDeadState();
                    target.DelayHandleDeadUI(2);
                }
                else
                {
                    // The ray found ground but no tracked ground is left, so the enemy falls
                    // instead of dying.
                    if (!haveGround)
                    {
                        target.FallDown();
                    }
                }
            }
        }
    }

    public void OnCollisionEnter(Collision other)
    {
        var target = other.transform.GetComponent<Enemy>();
        if (target != null)
        {
            target.grounds.AddIfNotExist(this.gameObject, this.gameObject);
        }
    }

    private bool CheckInGroundStatus(Transform target)
    {
        RaycastHit hitInfo;
        var res = true;
        // Starts 0.1 above the pivot so a target resting exactly on a surface still hits it, then
        // casts down dis (4) against groundMask.
        if (Physics.Raycast(target.position + Vector3.up * 0.1f, Vector3.down, out hitInfo, dis, groundMask))
        {
            res = true;
        }
        else
        {
            res = false;
        }

        return res;
    }


}
