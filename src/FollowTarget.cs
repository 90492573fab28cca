/*
 * Moves this object onto its target every physics step, and the rotation is never copied.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    public Transform target = null;

    public Vector3 offset = Vector3.zero;

    void Start()
    {

    }

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    public void SetTarget(Transform target, Vector3 offset)
    {
        this.target = target;
        this.offset = offset;
    }

    private void FixedUpdate()
    {
        if (target != null)
        {
            // A zero offset snaps straight to the target's position. Any other offset is taken in
            // the target's local space, so for example (0,1,0) stays "above" the target even while
            // it tilts.
            if (offset.magnitude <= 0)
            {
                transform.position = target.position;
            }
            else
            {
                transform.position = target.TransformPoint(offset);
            }
        }
    }
}
