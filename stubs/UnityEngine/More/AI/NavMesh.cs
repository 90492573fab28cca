// Stand-in for UnityEngine.AI (NavMeshAgent, NavMeshSurface, NavMeshHit): there is no mesh; the whole world is walkable.
// An agent walks straight to its destination at `speed` each frame (EngineLoop.LateTick) until within stoppingDistance.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
        public bool hit;
    }

    public class NavMeshSurface : MonoBehaviour
    {
        /// <summary>
        /// Bakes nothing, unlike Unity's NavMeshSurface, which builds the mesh from scene geometry.
        /// </summary>
        public void BuildNavMesh()
        {
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;
        public bool isStopped;
        public Vector3 velocity;
        Vector3 target;
        bool hasPath;

        static NavMeshAgent()
        {
            EngineLoop.LateTick += Tick;
        }

        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        /// <summary>
        /// Always false here, because a destination takes effect at once. In Unity it is true while
        /// a requested path is still being computed.
        /// </summary>
        public bool pathPending { get { return false; } }

        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        void OnDisable()
        {
            ResetPath();
        }

        static void Tick(float dt)
        {
            foreach (Component c in Messages.components.ToArray())
            {
                if (c is NavMeshAgent a && !a.destroyed && a.isActiveAndEnabled)
                {
                    a.Walk(dt);
                }
            }
        }

        void Walk(float dt)
        {
            Vector3 to = target - transform.position;
            float left = to.magnitude - stoppingDistance;
            if (!hasPath || isStopped || left <= 0f || dt <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            // Full speed from the first frame. Unity's agent speeds up by its acceleration and
            // slows near the target, which this stub does not.
            Vector3 step = to.normalized * Mathf.Min(speed * dt, left);
            velocity = step / dt;
            transform.position += step;
            if (updateRotation && (step.x != 0f || step.z != 0f))
            {
                transform.rotation = Quaternion.LookRotation(new Vector3(step.x, 0f, step.z));
            }
        }
    }
}
