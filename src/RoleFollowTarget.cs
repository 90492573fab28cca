/*
 * Drives a follow camera from LateUpdate: on each frame it recomputes the world offset to the
 * target and passes the transform, target, offset and a scaled or unscaled delta time to the
 * CameraSmoothFollow in cam. A change of target is detected by comparing with m_prevTarget. That
 * change reads the target's rigidbody center of mass and resets the camera. Init runs once and
 * fills m_transform and the static Singleton, and the enable path depends on it. MoveToTranform
 * hands the camera to a tween and stops following.
 */
using System;
using UnityEngine;

public class RoleFollowTarget : MonoBehaviour
{
    public Transform target;
    public bool followCenterOfMass = true;

    private Transform m_transform;
    private Transform m_prevTarget;
    private Rigidbody m_targetRigidbody;
    public static RoleFollowTarget Singleton;

    public bool useUnscaledTime = true;

    [Space(5)]
    public bool cameraCollisions = true;
    public LayerMask collisionMask = Physics.DefaultRaycastLayers;

    [UnityEngine.Serialization.FormerlySerializedAs("smoothFollowSettings")]
    public CameraSmoothFollow cam = new CameraSmoothFollow();

    private Vector3 m_localTargetOffset;
    private Vector3 m_targetOffset;
    public bool isFollow = true;
    public void Start()
    {
        Init(target);
    }
    private bool isInit;
    public virtual void Init(Transform target)
    {
        if (isInit)
        {
            return;
        }
        // Each call that passes the isInit guard overwrites the static reference, so it points at
        // the last instance initialised.
        Singleton = this;
        this.target = target;
        m_transform = GetComponent<Transform>();
        cam.controller = this;
        cam.Initialize(m_transform);
        // Because m_prevTarget already equals target, AdquireTarget is not run for this first
        // target, so m_targetRigidbody stays null and the offset stays zero until target changes.
        m_prevTarget = target;
        isInit = true;
        ComputeTargetOffset();
        cam.ResetCamera(m_transform, target, m_targetOffset);
    }

    void OnEnable()
    {
        // OnEnable runs before Start, when m_transform is still unset, so the first enable skips
        // the camera calls and leaves the setup to Init.
        if (target == null || m_transform == null)
            return;

        ComputeTargetOffset();
        cam.OnEnable(m_transform, target, m_targetOffset);
        cam.Reset(m_transform, target, m_targetOffset);
    }
    void OnDisable()
    {
        cam.OnDisable(m_transform, target, m_targetOffset);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (!isFollow)
        {
            return;
        }
        if (target != m_prevTarget)
        {
            // The reset inside AdquireTarget snaps the camera instead of smoothing it across the
            // jump to the new target.
            AdquireTarget();
            m_prevTarget = target;
        }


        ComputeTargetOffset();

        float dt = useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        cam.Update(m_transform, target, m_targetOffset, dt);
    }

    public void ResetCamera()
    {

        ComputeTargetOffset();
        cam.ResetCamera(m_transform, target, m_targetOffset);
    }
    private void AdquireTarget()
    {
        m_localTargetOffset = Vector3.zero;
        if (followCenterOfMass && target != null)
        {
            m_targetRigidbody = target.GetComponent<Rigidbody>();
            if (m_targetRigidbody)
            {
                // centerOfMass is in the rigidbody's local space, so it is stored here and rotated
                // into world space each frame by ComputeTargetOffset.
                m_localTargetOffset = m_targetRigidbody.centerOfMass;
            }
        }
        else
        {
            m_targetRigidbody = null;
        }

        ResetCamera();
    }
    private void ComputeTargetOffset()
    {
        if (followCenterOfMass && m_targetRigidbody != null)
        {
            // TransformDirection applies only the target's rotation, so the offset follows the
            // target as it turns, with scale ignored.
            m_targetOffset = target.TransformDirection(m_localTargetOffset);
        }
        else
        {
            // none specified, use pivot
            m_targetOffset = Vector3.zero;
        }
    }

    public void MoveToTranform(Transform toTransform, float speed, Action cmp = null)
    {
        // Nothing in this class sets isFollow back to true, so following stays off until a caller
        // turns it on again.
        isFollow = false;
        Transform camTs = cam.self;
        // Duration comes from distance over speed: 10 units at speed 5 gives a 2 s move.
        float time = (toTransform.position - camTs.position).magnitude / speed;
        camTs.LeanMove(toTransform.position, time).setEase(LeanTweenType.linear).setOnComplete(cmp);
        Quaternion fromRotation = camTs.rotation;
        // The rotation runs as a separate 0 to 1 tween of the same length. It reads
        // toTransform.rotation on every update, while the move's end position is fixed when this
        // method is called.
        LeanTween.value(0, 1, time).setOnUpdate((float t) =>
        {
            camTs.rotation = Quaternion.Slerp(fromRotation, toTransform.rotation, t);
        });
    }
}
