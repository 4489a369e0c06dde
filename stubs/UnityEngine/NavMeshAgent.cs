// Stand-in for the Unity engine: NavMeshAgent (Unity 5, Stop/Resume). There is no navigation mesh: the
// agent goes straight to its destination over the ground plane at its speed, its height set to the
// destination's plus baseOffset, and halts within stoppingDistance.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public float angularSpeed = 120f;
        public float stoppingDistance = 0f;
        public float baseOffset = 0f;
        public bool updateRotation = true;
        private bool stopped;
        private Vector3 target;

        public Vector3 destination
        {
            get { return target; }
            set { SetDestination(value); }
        }

        public bool hasPath { get; private set; }

        public bool pathPending
        {
            get { return false; }
        }

        public Vector3 velocity { get; private set; }

        public float remainingDistance
        {
            get { return hasPath ? Flat(target - transform.position).magnitude : 0f; }
        }

        // As in Unity, a disabled agent loses its path.
        public override bool enabled
        {
            get { return base.enabled; }
            set
            {
                base.enabled = value;
                if (!value)
                {
                    hasPath = false;
                    velocity = Vector3.zero;
                }
            }
        }

        // Fails on an agent that is off or on an inactive object, as in Unity.
        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            this.target = target;
            hasPath = true;
            return true;
        }

        public void Stop()
        {
            stopped = true;
        }

        public void Resume()
        {
            stopped = false;
        }

        private static Vector3 Flat(Vector3 v)
        {
            return new Vector3(v.x, 0f, v.z);
        }

        internal override void EngineUpdate(float dt)
        {
            Vector3 before = transform.position;
            if (stopped || !hasPath)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 toTarget = Flat(target - before);
            float distance = toTarget.magnitude;
            float step = Mathf.Min(Mathf.Max(speed, 0f) * dt, Mathf.Max(distance - stoppingDistance, 0f));
            Vector3 direction = distance > 0f ? toTarget / distance : Vector3.zero;
            Vector3 after = before + direction * step;
            after.y = target.y + baseOffset;
            transform.position = after;
            velocity = Flat(after - before) / dt;
            if (distance - step <= 0f)
            {
                hasPath = false;
            }
            if (updateRotation && step > 0f)
            {
                Quaternion look = Quaternion.LookRotation(direction, Vector3.up);
                float angle = Quaternion.Angle(transform.rotation, look);
                if (angle > 0f)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, look, angularSpeed * dt / angle);
                }
            }
        }
    }
}
