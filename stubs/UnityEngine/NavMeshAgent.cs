// Stand-in for Unity's engine: a navmesh agent that walks straight over the floor (x and z) toward its destination.
namespace UnityEngine
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float radius = 0.5f;
        public float height = 2f;
        public float stoppingDistance;
        public bool updatePosition = true;
        public bool updateRotation = true;

        [System.NonSerialized] bool hasDestination, stopped;
        [System.NonSerialized] Vector3 target;

        public Vector3 destination { get => hasDestination ? target : transform.position; set => SetDestination(value); }
        public bool hasPath => hasDestination && remainingDistance > stoppingDistance;
        /// <summary>
        /// This is always PathComplete, and SetDestination always returns true, whereas Unity
        /// reports partial or invalid paths and failed requests.
        /// </summary>
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public float remainingDistance => hasDestination ? Flat(target - transform.position).magnitude : 0f;

        // As in Unity 4, a new destination also resumes a stopped agent.
        public bool SetDestination(Vector3 position)
        {
            target = position;
            hasDestination = true;
            stopped = false;
            return true;
        }

        public void Stop(bool stopUpdates = false) => stopped = true;
        public void Resume() => stopped = false;

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        void Update()
        {
            if (!hasDestination || stopped || !updatePosition) return;
            Vector3 here = transform.position, way = Flat(target - here);
            float left = way.magnitude - stoppingDistance;
            if (left <= 0) return;
            if (left <= speed * Time.deltaTime && stoppingDistance <= 0) transform.position = new Vector3(target.x, here.y, target.z);
            else transform.position = here + way.normalized * Mathf.Min(left, speed * Time.deltaTime);
            if (updateRotation)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(way), angularSpeed * Time.deltaTime);
        }

        // A re-enabled agent starts without a path, where its transform stands.
        void OnDisable() => hasDestination = false;
    }
}
