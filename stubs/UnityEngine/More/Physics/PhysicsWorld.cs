// Stand-in for the physics engine's fixed step (hooked on EngineLoop.FixedStep): moves non-kinematic Rigidbodies by
// velocity (gravity when useGravity), rests them on the top of solid colliders below them (slowing them there by the
// default friction), pushes them out of the sides of solid colliders without a moving body that stand in their way,
// then sends OnTrigger/OnCollision Enter, Stay and Exit for the pairs of boxes that start, keep or stop touching where
// one side has a Rigidbody (collisions: a non-kinematic one), as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        const float ContactOffset = 0.01f, StepUp = 0.05f, Friction = 0.6f;
        static bool hooked;
        static Dictionary<(int, int), Pair> pairs = new Dictionary<(int, int), Pair>();

        struct Pair
        {
            public Collider a, b;
            public bool trigger;
        }

        struct Entry
        {
            public Collider c;
            public Bounds box;
            public Rigidbody rb;
        }

        internal static void Hook()
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.FixedStep += Step;
            }
        }

        static List<Entry> Entries()
        {
            List<Entry> list = new List<Entry>();
            foreach (Component comp in Messages.components)
            {
                if (comp is Collider c && c.Live)
                {
                    list.Add(new Entry { c = c, box = c.bounds, rb = c.attachedRigidbody });
                }
            }
            return list;
        }

        internal static IEnumerable<Collider> Query(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal && Physics.queriesHitTriggers;
            foreach (Component comp in Messages.components)
            {
                if (comp is Collider c && c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger))
                {
                    yield return c;
                }
            }
        }

        static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        // Slab test: the distance at which the ray (unit direction) enters the box, and that face's normal.
        internal static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 normal)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            t = 0f;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float oi = At(o, i), di = At(d, i), lo = At(b.min, i), hi = At(b.max, i);
                if (Mathf.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (Mathf.Min(t1, t2) > near)
                {
                    near = Mathf.Min(t1, t2);
                    axis = i;
                    sign = di > 0f ? -1f : 1f;
                }
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            if (axis < 0 || near > far || near < 0f)
            {
                return false;
            }
            t = near;
            normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            return true;
        }

        internal static bool Overlap(Bounds a, Bounds b, float margin)
        {
            Vector3 alo = a.min, ahi = a.max, blo = b.min, bhi = b.max;
            return alo.x < bhi.x + margin && ahi.x > blo.x - margin && alo.y < bhi.y + margin && ahi.y > blo.y - margin
                && alo.z < bhi.z + margin && ahi.z > blo.z - margin;
        }

        static void Step(float dt)
        {
            List<Entry> entries = Entries();
            foreach (Component comp in Messages.components.ToArray())
            {
                if (comp is Rigidbody rb && !rb.destroyed && !rb.isKinematic && rb.gameObject.activeInHierarchy)
                {
                    Move(rb, entries, dt);
                }
            }
            Contacts(Entries());
        }

        /// <summary>
        /// Bodies move one after another against the boxes taken at the start of the step. Only
        /// solid colliders without a non-kinematic body push back, so two moving Rigidbodies pass
        /// through each other, unlike in Unity.
        /// </summary>
        static void Move(Rigidbody rb, List<Entry> entries, float dt)
        {
            if (rb.useGravity)
            {
                // Only linear motion is integrated. Rotation never changes here, whereas Unity
                // also turns bodies.
                rb.velocity += Physics.gravity * dt;
            }
            Vector3 move = rb.velocity * dt;
            Bounds own = new Bounds(rb.transform.position, Vector3.zero);
            bool first = true;
            foreach (Entry e in entries)
            {
                if (!e.c.isTrigger && e.rb == rb)
                {
                    own = first ? e.box : own;
                    own.Encapsulate(e.box);
                    first = false;
                }
            }
            bool grounded = false;
            if (move.y <= 0f)
            {
                float bottom = own.min.y, best = float.NegativeInfinity;
                Vector3 lo = own.min + move, hi = own.max + move;
                foreach (Entry e in entries)
                {
                    float top = e.box.max.y;
                    // Ground tops up to StepUp above the body's bottom count as floor, so a body
                    // climbs small ledges; a Unity Rigidbody does not step up by itself.
                    if (!e.c.isTrigger && e.rb != rb && top <= bottom + StepUp && top >= bottom + move.y - 0.001f && top > best
                        && e.box.min.x <= hi.x && e.box.max.x >= lo.x && e.box.min.z <= hi.z && e.box.max.z >= lo.z)
                    {
                        best = top;
                    }
                }
                if (best > float.NegativeInfinity)
                {
                    move.y = best - bottom;
                    rb.velocity.y = Mathf.Max(rb.velocity.y, 0f);
                    grounded = true;
                }
            }
            rb.transform.position += move;
            own.center += move;
            foreach (Entry e in entries)
            {
                // A solid collider without a moving body, standing above a step: pushed out across its nearer side face.
                if (!e.c.isTrigger && !Dynamic(e.rb) && e.box.max.y > own.min.y + StepUp && Overlap(own, e.box, 0f))
                {
                    float x = own.center.x < e.box.center.x ? e.box.min.x - own.max.x : e.box.max.x - own.min.x;
                    float z = own.center.z < e.box.center.z ? e.box.min.z - own.max.z : e.box.max.z - own.min.z;
                    // Pushes out along x or z only, whichever is shorter, and leaves velocity as
                    // it was. Unity resolves contacts in any direction and removes the velocity
                    // into the surface.
                    Vector3 push = Mathf.Abs(x) < Mathf.Abs(z) ? new Vector3(x, 0f, 0f) : new Vector3(0f, 0f, z);
                    rb.transform.position += push;
                    own.center += push;
                }
            }
            if (grounded && rb.useGravity)
            {
                Vector3 h = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
                // Uses one fixed friction against gravity and ignores both colliders' physic
                // materials, which Unity combines.
                float speed = h.magnitude, slow = Friction * -Physics.gravity.y * dt;
                h = speed <= slow ? Vector3.zero : h * (1f - slow / speed);
                rb.velocity = new Vector3(h.x, rb.velocity.y, h.z);
            }
        }

        static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }

        static void Contacts(List<Entry> entries)
        {
            Dictionary<(int, int), Pair> now = new Dictionary<(int, int), Pair>();
            for (int i = 0; i < entries.Count; i++)
            {
                for (int j = i + 1; j < entries.Count; j++)
                {
                    Entry a = entries[i], b = entries[j];
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    if (a.rb == null && b.rb == null || a.rb != null && a.rb == b.rb
                        || !trigger && !Dynamic(a.rb) && !Dynamic(b.rb) || !Overlap(a.box, b.box, ContactOffset))
                    {
                        continue;
                    }
                    int ia = a.c.GetInstanceID(), ib = b.c.GetInstanceID();
                    now[(Mathf.Min(ia, ib), Mathf.Max(ia, ib))] = new Pair { a = a.c, b = b.c, trigger = trigger };
                }
            }
            Dictionary<(int, int), Pair> old = pairs;
            pairs = now;
            foreach (KeyValuePair<(int, int), Pair> p in now)
            {
                Send(p.Value, old.ContainsKey(p.Key) ? "Stay" : "Enter");
            }
            foreach (KeyValuePair<(int, int), Pair> p in old)
            {
                if (!now.ContainsKey(p.Key))
                {
                    Send(p.Value, "Exit");
                }
            }
        }

        // To both sides (the collider's object and its body's object), each told about the other; none while either is off.
        static void Send(Pair p, string stage)
        {
            if (!p.a.Live || !p.b.Live)
            {
                return;
            }
            string name = (p.trigger ? "OnTrigger" : "OnCollision") + stage;
            To(p.a, name, p.trigger ? (object)p.b : new Collision(p.b));
            To(p.b, name, p.trigger ? (object)p.a : new Collision(p.a));
        }

        static void To(Collider self, string name, object arg)
        {
            GameObject go = self.gameObject;
            Messages.Send(go, name, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go)
            {
                Messages.Send(rb.gameObject, name, arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
