// Stand-in for UnityEngine.Physics and its small types (RaycastHit, Ray, LayerMask, Collision, Collision2D,
// QueryTriggerInteraction, ForceMode, CollisionDetectionMode): queries test the colliders' world boxes
// (see Colliders.cs) with layer masks; PhysicsWorld is the fixed step (bodies and contact messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1,
        ContinuousDynamic = 2,
        ContinuousSpeculative = 3
    }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;

        // Unity's built-in layers; src names no other (its ground is layer 12 and its weapons layer 9, by number).
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int value) { return new LayerMask { m_Mask = value }; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Transform transform
        {
            get { return collider == null ? null : rigidbody != null ? rigidbody.transform : collider.transform; }
        }
    }

    // What a collision message tells about the other side.
    public class Collision
    {
        /// <summary>
        /// Only the other collider is kept. Unlike Unity, there are no contact points, relative
        /// velocity or impulse.
        /// </summary>
        public Collision(Collider other) { collider = other; }

        public Collider collider { get; private set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
        public GameObject gameObject { get { return transform.gameObject; } }
    }

    // There is no 2D physics here, so nothing sends one; the type is what OnCollisionEnter2D takes.
    public class Collision2D
    {
        /// <summary>
        /// Only the transform is carried. Unity's Collision2D also gives the collider, rigidbody
        /// and contact points.
        /// </summary>
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;

        // The nearest box that the ray enters (a ray starting inside a box does not hit it, as in Unity).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (Collider c in PhysicsWorld.Query(layerMask, queryTriggerInteraction))
            {
                float t;
                Vector3 n;
                if (PhysicsWorld.RayBox(origin, dir, c.bounds, out t, out n) && t <= maxDistance && (!found || t < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = origin + dir * t, normal = n, distance = t, collider = c };
                    found = true;
                }
            }
            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(start, end - start, out hit, (end - start).magnitude, layerMask, queryTriggerInteraction);
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // Widens the turned box to the axis-aligned box around its eight corners. With a
            // rotation, this can report hits that Unity's oriented box test would not.
            Bounds box = new Bounds(center, Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                box.Encapsulate(center + orientation * new Vector3((i & 1) != 0 ? halfExtents.x : -halfExtents.x,
                    (i & 2) != 0 ? halfExtents.y : -halfExtents.y, (i & 4) != 0 ? halfExtents.z : -halfExtents.z));
            }
            foreach (Collider c in PhysicsWorld.Query(layerMask, queryTriggerInteraction))
            {
                if (PhysicsWorld.Overlap(box, c.bounds, 0f))
                {
                    return true;
                }
            }
            return false;
        }

        // The segment start-end against each box grown by the radius.
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 d = end - start;
            foreach (Collider c in PhysicsWorld.Query(layerMask, queryTriggerInteraction))
            {
                Bounds b = c.bounds;
                // Growing every axis by the radius keeps square corners. A box near the segment's
                // diagonal can therefore count as hit where Unity's rounded capsule misses it.
                b.extents += Vector3.one * radius;
                float t;
                Vector3 n;
                if (b.Contains(start) || PhysicsWorld.RayBox(start, d.normalized, b, out t, out n) && t <= d.magnitude)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
