using UnityEngine;

namespace SelfExpand
{
    /// <summary>
    /// The world-rotation helper that RotateBridge calls by its full name.
    /// </summary>
    public static class TransformExtensionOrigin
    {
        /// <summary>
        /// Sets the world rotation from euler angles in degrees.
        /// </summary>
        public static void setRotation(Transform transform, Vector3 euler)
        {
            transform.rotation = Quaternion.Euler(euler);
        }
    }
}
