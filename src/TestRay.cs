/*
 * Moves a Rigidbody over ground found by short downward raycasts. When the body comes within 0.1
 * units of its target, FindPos probes the points around it for ground on layer 12, and the
 * flattened offset becomes the next target. Between targets, Update sets the velocity toward the
 * target each frame. OnGUI draws the probe ray and the target line and logs whether there is
 * ground under the forward probe, throttled by the time accumulator that FindPos also uses.
 */
using UnityEngine;

public class TestRay:MonoBehaviour
{
    public float speed = 50f;
    public Rigidbody body;
    public Vector3 pos;
    float time;
    void Start()
    {
        body = gameObject.GetComponent<Rigidbody>();
        pos = transform.position;
    }
    void Update()
    {
        if (Vector3.Distance(transform.position, pos) < 0.1f)
        {
            // A zero offset from FindPos leaves the target at the current position, so the search
            // runs again next frame.
            var p = Vector3.ProjectOnPlane(FindPos(), Vector3.up);
            pos = transform.position + p;

        }
        else
        {
            // Speed is scaled by frame time, so speed 50 at deltaTime 0.02 gives a velocity of
            // magnitude 1.
            body.velocity = (pos - transform.position).normalized * Time.deltaTime * speed;
        }
    }

    public void OnGUI()
    {
        var form = transform.position + transform.forward;
        var to = form - transform.position;
        Debug.DrawRay(form, -Vector3.up, Color.cyan);
        Debug.DrawLine(transform.position, pos, Color.red);
        LayerMask groundMask = 1 << 12;
        if (Physics.Raycast(form, -Vector3.up, out RaycastHit hit, 0.1f, groundMask))
        {
            if (time >= 1)
            {
                Debug.LogError("hitL" + hit.transform.name);
                time = 0;
            }
            time += Time.deltaTime;
        }
        else
        {
            if (time >= 1)
            {
                Debug.LogError("no hit");
                time = 0;
            }
            time += Time.deltaTime;
        }


    }

    public void MoveByVelocity(Vector3 worldMove)
    {
        worldMove.y = 0;
        worldMove.Normalize();
        // After flattening and normalizing, a purely vertical input becomes zero and stops the
        // body.
        body.velocity = worldMove * Time.deltaTime * 100;
    }

    public Vector3 FindPos()
    {
        var form = transform.position + transform.forward;
        var to = form - transform.position;
        LayerMask groundMask = 1 << 12;
        bool isHit = false;
        // Starts one unit ahead and turns the probe offset 10 degrees about up after each miss,
        // trying up to 20 directions from 0 to 190 degrees.
        for (int i = 0; i < 20; i++)
        {
            if (Physics.Raycast(form, -Vector3.up, out RaycastHit hit, 0.1f, groundMask))
            {
                if (time >= 1)
                {
                    Debug.LogError("move hit" + hit.transform.name);
                    time = 0;
                }
                time += Time.deltaTime;
                isHit = true;
            }
            if (isHit)
            {
                break;
            }
            to = Quaternion.AngleAxis(10, Vector3.up) * to;
            form = transform.position + to;
        }
        if (!isHit)
        {
            to = Vector3.zero;
        }
        else
        {
            // On a hit, the object turns to face the direction it found.
            transform.forward = to;
        }

        return to;
    }

}
