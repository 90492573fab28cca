// Stand-in for UnityEngine.Rigidbody: velocity, forces and the flags src sets; PhysicsWorld moves it each fixed step.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool detectCollisions = true;
        public CollisionDetectionMode collisionDetectionMode;
        public Vector3 centerOfMass;
        public float sleepThreshold = 0.005f;

        static Rigidbody()
        {
            PhysicsWorld.Hook();
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector3 position)
        {
            // Moves the transform at once, whereas Unity moves it during the next physics step.
            transform.position = position;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    velocity += force * (Time.fixedDeltaTime / mass);
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
                default:
                    velocity += force;
                    break;
            }
        }

        public void Sleep()
        {
            // Only zeroes velocity, so gravity moves it again next step, unlike Unity's asleep
            // body.
            velocity = Vector3.zero;
        }

        // Asleep while its kinetic energy per mass is under sleepThreshold.
        public bool IsSleeping()
        {
            return 0.5f * velocity.sqrMagnitude < sleepThreshold;
        }
    }
}
