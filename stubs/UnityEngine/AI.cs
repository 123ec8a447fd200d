// Stand-in for UnityEngine.AI.NavMeshAgent: no navigation mesh; the agent walks straight to its
// destination at its speed, turning to face the way it goes, unless it is stopped.
using UnityEngine;

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120;
        public float acceleration = 8;
        public float stoppingDistance;
        public bool isStopped;
        [System.NonSerialized] bool m_HasPath;
        [System.NonSerialized] Vector3 m_Destination;

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        internal override bool Ticks { get { return true; } }

        internal override void EngineUpdate()
        {
            if (!m_HasPath || isStopped) return;
            Vector3 pos = transform.position;
            Vector3 to = new Vector3(m_Destination.x, pos.y, m_Destination.z) - pos;
            float left = to.magnitude - stoppingDistance;
            if (left <= 0) return;
            float step = System.Math.Min(left, speed * Time.deltaTime);
            transform.position = pos + to.normalized * step;
            transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
