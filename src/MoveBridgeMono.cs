/*
 * Moves a platform back and forth between two node transforms on the horizontal plane and rests
 * interval seconds at each end. FixedUpdate counts curTime down. Once it reaches zero, FixedUpdate
 * calls MoveTo on every physics step toward the current target. On arrival, MoveTo rebuilds the
 * assigned NavMeshSurface, swaps the target through SetMoveToEnd and restarts the rest countdown.
 * Play and the Reset methods snap the platform to one end and choose its direction.
 */
using UnityEngine;
using UnityEngine.AI;

public class MoveBridgeMono : MonoBehaviour
{
    public NavMeshSurface surface;
    
    public float curSpeed = 3;
    public bool isWork = true;
    private float curTime;
    public float interval = 10f;
    private bool isToEnd = true;
    public Transform startNode;
    public Transform endNode;
    private Transform target;
    public void Start()
    {
        Play();
    }

    public virtual void FixedUpdate()
    {
        if (!isWork)
        {
            return;
        }
        // While the countdown is positive, the bridge stays parked at the end it last reached.
        curTime -= Time.fixedDeltaTime;
        if (curTime > 0)
        {
            return;
        }

        MoveTo(target);



    }
    public bool MoveTo(Transform target)
    {
        if (target == null)
        {
            return true;
        }

        Vector3 dir = target.position - transform.position;
        // Zeroing y makes both the step and the arrival test horizontal, so the bridge keeps its
        // own height whatever the nodes' heights are.
        dir.y = 0;
        // When called from FixedUpdate, Time.deltaTime returns the fixed step, so at curSpeed 3
        // and a 0.02 s step each call moves 0.06 units.
        transform.position += dir.normalized * Time.deltaTime * curSpeed;
        // The distance is measured before this step's move, so arrival is detected on the step
        // after the bridge comes within 0.05 units.
        float dis = dir.magnitude;
        if (dis < 0.05f)
        {

            RebuildSurface();
            SetMoveToEnd(!isToEnd);
            curTime = interval;
            return true;
        }
        return false;
    }
    public void Play(bool toEnd = true)
    {

        // Snaps to the end the requested direction starts from. A zero countdown starts moving on
        // the next step.
        if (toEnd)
        {
            ResetAtStart();
        }
        else
        {
            ResetAtEnd();
        }
        curTime = 0;
    }

    public void ResetAtStart()
    {
        transform.position = startNode.position;
        SetMoveToEnd(true);
    }
    public void ResetAtEnd()
    {
        transform.position = endNode.position;
        SetMoveToEnd(false);
    }
    public void SetMoveToEnd(bool toEnd)
    {
        this.isToEnd = toEnd;
        this.target = isToEnd ? endNode : startNode;

    }
    public void RebuildSurface()
    {
        if (surface != null)
        {

            surface.BuildNavMesh();
        }
    }
}
