using UnityEngine;

/// <summary>
/// Transform helpers, called as extensions or as TransformExtensionOrigin.X(transform, ...).
/// </summary>
public static class TransformExtensionOrigin
{
    /// <summary>
    /// Hangs the transform under parent at its origin with no local rotation; the local scale is
    /// kept.
    /// </summary>
    public static void ResetParent(this Transform transform, Transform parent)
    {
        ResetParent(transform, parent, Vector3.zero);
    }

    public static void ResetParent(this Transform transform, Transform parent, Vector3 localPosition)
    {
        transform.SetParent(parent, false);
        transform.localPosition = localPosition;
        transform.localRotation = Quaternion.identity;
    }

    public static void setLocalRotation(this Transform transform, float x, float y, float z)
    {
        transform.localRotation = Quaternion.Euler(x, y, z);
    }

    /// <summary>
    /// Sets the local Y euler angle and keeps X and Z.
    /// </summary>
    public static void setLocalRotationY(this Transform transform, float y)
    {
        Vector3 euler = transform.localEulerAngles;
        transform.localRotation = Quaternion.Euler(euler.x, y, euler.z);
    }
}
