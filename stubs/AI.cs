// Stand-in for Unity's navigation: a NavMeshAgent walks its transform straight toward its destination at
// its speed each frame, keeping to its floor height as an agent on a flat navmesh, and faces where it walks;
// NavMeshObstacle only keeps its carving flag.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour, Engine.IEngineUpdate
    {
        private bool hasDestination;
        public float speed = 3.5f;
        public float stoppingDistance;
        public float baseOffset;
        public bool isStopped;
        public Vector3 destination { get; private set; }
        public Vector3 velocity { get; private set; }
        public bool pathPending => false;
        public float remainingDistance => hasDestination ? Flat(destination - transform.position).magnitude : 0f;

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        void Engine.IEngineUpdate.EngineUpdate()
        {
            velocity = Vector3.zero;
            if (!isActiveAndEnabled || isStopped || !hasDestination || Time.deltaTime <= 0) return;
            var to = Flat(destination - transform.position);
            if (to.magnitude <= Mathf.Max(stoppingDistance, 1e-3f)) return;
            var step = Vector3.ClampMagnitude(to, speed * Time.deltaTime);
            transform.position += step;
            velocity = step / Time.deltaTime;
            if (step.magnitude > 1e-5f) transform.rotation = Quaternion.LookRotation(step);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
    }
}
