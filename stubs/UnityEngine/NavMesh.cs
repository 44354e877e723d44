// Stand-in for UnityEngine.AI's NavMeshAgent: no navmesh; an agent with a destination that is not stopped moves
// straight toward it at its speed each frame and faces its way.
using System.Linq;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, acceleration = 8, stoppingDistance, angularSpeed = 120;
        public bool autoBraking = true, isStopped;
        public int avoidancePriority = 50;
        [System.NonSerialized] Vector3? target;
        public bool pathPending => false;
        public Vector3 velocity { get; private set; }

        public Vector3 destination
        {
            get => target ?? transform.position;
            set => target = value;
        }
        public bool SetDestination(Vector3 d) { target = d; return true; }
        public void ResetPath() { target = null; velocity = Vector3.zero; }
        public float remainingDistance => target.HasValue ? Vector3.Distance(transform.position, target.Value) : 0;

        internal void Move(float dt)
        {
            if (!target.HasValue || isStopped) { velocity = Vector3.zero; return; }
            // Moves in a straight line at full speed and ignores acceleration, angularSpeed,
            // stoppingDistance and autoBraking, unlike Unity's agent, which follows a navmesh path
            // and slows near its destination.
            Vector3 from = transform.position, to = Vector3.MoveTowards(from, target.Value, speed * dt);
            velocity = dt > 0 ? (to - from) / dt : Vector3.zero;
            Vector3 flat = new Vector3(to.x - from.x, 0, to.z - from.z);
            if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
            transform.position = to;
        }
    }
}

namespace UnityEngine
{
    static class NavMesh
    {
        internal static void Tick(float dt)
        {
            foreach (var a in Object.FindObjectsOfType<AI.NavMeshAgent>().ToList())
                if (a.enabled) a.Move(dt);
        }
    }
}
