using System;
using UnityEngine;

/// <summary>
/// Camera mode of RoleFollowTarget: the camera (self) stays height above and distance behind the
/// target (along world -Z), closes the gap by damping per second, and looks at the target.
/// </summary>
[Serializable]
public class CameraSmoothFollow : CameraMode
{
    public float distance = 8f;
    public float height = 6f;
    public float damping = 5f;

    [NonSerialized]
    public Transform self;

    public override void Initialize(Transform self)
    {
        this.self = self;
    }

    /// <summary>
    /// Puts the camera straight at its place behind the target; nothing happens without a target.
    /// </summary>
    public void ResetCamera(Transform self, Transform target, Vector3 targetOffset)
    {
        if (target == null)
        {
            return;
        }
        self.position = FollowPosition(target, targetOffset);
        self.LookAt(target.position + targetOffset);
    }

    public override void Reset(Transform self, Transform target, Vector3 targetOffset)
    {
        ResetCamera(self, target, targetOffset);
    }

    public override void Update(Transform self, Transform target, Vector3 targetOffset, float deltaTime)
    {
        if (target == null)
        {
            return;
        }
        self.position = Vector3.Lerp(self.position, FollowPosition(target, targetOffset), Mathf.Clamp01(damping * deltaTime));
        self.LookAt(target.position + targetOffset);
    }

    private Vector3 FollowPosition(Transform target, Vector3 targetOffset)
    {
        return target.position + targetOffset + Vector3.up * height + Vector3.back * distance;
    }
}
