// Plain stand-in for the Unity engine: navigation (UnityEngine.AI). There is no navmesh: an agent walks
// straight to its destination.
using UnityEngine;

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool updateUpAxis { get; set; } = true;
        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public Vector3 velocity { get; private set; }

        public Vector3 destination
        {
            get { return hasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasPath = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasPath = false;
            velocity = Vector3.zero;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        /// <summary>Each frame while enabled and not stopped: speed * deltaTime straight toward the destination.</summary>
        private void Update()
        {
            if (!hasPath || isStopped || Time.deltaTime <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }

            var pos = transform.position;
            if (Vector3.Distance(pos, m_Destination) <= stoppingDistance)
            {
                velocity = Vector3.zero;
                return;
            }

            var next = Vector3.MoveTowards(pos, m_Destination, speed * Time.deltaTime);
            velocity = (next - pos) / Time.deltaTime;
            transform.position = next;
        }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
    }
}
