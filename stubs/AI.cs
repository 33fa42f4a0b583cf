// Stand-in for Unity's navigation: a NavMeshAgent walks its transform straight toward its destination at
// its speed each frame and faces where it walks; NavMeshObstacle only keeps its carving flag.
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
        public float remainingDistance => hasDestination ? Vector3.Distance(transform.position, destination) : 0f;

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
            var to = destination - transform.position;
            if (to.magnitude <= Mathf.Max(stoppingDistance, 1e-3f)) return;
            var step = Vector3.ClampMagnitude(to, speed * Time.deltaTime);
            transform.position += step;
            velocity = step / Time.deltaTime;
            var flat = new Vector3(step.x, 0, step.z);
            if (flat.magnitude > 1e-5f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
    }
}
