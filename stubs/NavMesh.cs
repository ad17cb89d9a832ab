// Plain stand-in for the Unity engine: navigation (UnityEngine.AI). There is no navmesh: an agent walks
// straight to its destination.
using UnityEngine;

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;

        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool updateUpAxis { get; set; } = true;
        public bool hasPath { get; private set; }

        public Vector3 destination
        {
            get { return hasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasPath = true;
            return true;
        }

        /// <summary>Each frame while enabled and not stopped: speed * deltaTime straight toward the destination.</summary>
        private void Update()
        {
            if (!hasPath || isStopped || Time.deltaTime <= 0f)
            {
                return;
            }

            var pos = transform.position;
            if (Vector3.Distance(pos, m_Destination) <= 0f)
            {
                return;
            }

            transform.position = Vector3.MoveTowards(pos, m_Destination, speed * Time.deltaTime);
        }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
    }
}
