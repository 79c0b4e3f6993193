// Stand-in for Unity's navigation (UnityEngine.AI): NavMeshAgent walks straight toward its
// destination at its speed each frame, and NavMesh is a world that is walkable everywhere.
// Not Unity's code.
namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 destination;
        bool hasPath;

        /// <summary>0 until a destination is set.</summary>
        public float remainingDistance => hasPath ? (destination - transform.position).magnitude : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        void Update()
        {
            float step = speed * Time.deltaTime;
            var way = destination - transform.position;
            if (hasPath)
                transform.position = way.magnitude <= step ? destination : transform.position + way * (step / way.magnitude);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Every point is on the mesh, so the nearest one is the point itself.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }
}
