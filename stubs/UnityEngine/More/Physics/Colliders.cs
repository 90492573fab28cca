// Stand-in for UnityEngine.Collider, BoxCollider, CapsuleCollider and MeshCollider: each is a
// world-space axis-aligned box around its local shape (center/size/radius/height) put through its Transform.
// A MeshCollider has no mesh here: it is a unit box at the Transform (scaled by it) unless a layout sets
// the stand-in fields center and size.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        static Collider()
        {
            PhysicsWorld.Hook();
        }

        // The box around the local shape, put through the Transform (position, rotation, scale).
        public Bounds bounds
        {
            get
            {
                Vector3 c, size;
                LocalBox(out c, out size);
                Vector3 h = size * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(c - h), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z)));
                }
                return b;
            }
        }

        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.one;
        }

        // Enabled, on an active object, and not on a body with detectCollisions off.
        internal bool Live
        {
            get
            {
                if (destroyed || !enabled || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                Rigidbody rb = attachedRigidbody;
                return rb == null || rb.detectCollisions;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = size;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            float d = 2f * radius, h = Mathf.Max(height, d);
            s = new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
        }
    }

    public class MeshCollider : Collider
    {
        public bool convex;
        // Stand-in fields: the local box that the missing mesh would fill.
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = size;
        }
    }
}
