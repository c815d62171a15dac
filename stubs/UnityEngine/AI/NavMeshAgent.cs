// Stand-in for UnityEngine.AI.NavMeshAgent and NavMeshObstacle (Unity engine, not rebuilt here).
// StepAll (each frame, after coroutines) moves every enabled agent on an active object straight towards its destination
// at speed, in x/y, until it is within stoppingDistance; path-finding is instant (pathPending is always false), and
// walls are not avoided. updateRotation/updateUpAxis are kept but the transform is never rotated.
using System;
using System.Linq;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        /// <summary>How far Warp and isOnNavMesh look for walkable ground.</summary>
        const float SnapDistance = 0.5f;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool updateUpAxis { get; set; } = true;

        [NonSerialized] Vector3? _destination;

        public bool isOnNavMesh => isActiveAndEnabled && NavMesh.SamplePosition(transform.position, out _, SnapDistance, NavMesh.AllAreas);
        public bool pathPending => false;
        public Vector3 destination => _destination ?? transform.position;

        /// <summary>Distance left to the destination in x/y, 0 without a path.</summary>
        public float remainingDistance => _destination is { } d ? Vector2.Distance(transform.position, d) : 0f;

        /// <summary>Heads for the nearest walkable point to target; false when the agent is not active on the NavMesh.</summary>
        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            _destination = NavMesh.SamplePosition(target, out var hit, float.PositiveInfinity, NavMesh.AllAreas)
                ? hit.position : target;
            return true;
        }

        /// <summary>Teleports to the walkable point nearest newPosition (within 0.5); false if there is none.</summary>
        public bool Warp(Vector3 newPosition)
        {
            if (!NavMesh.SamplePosition(newPosition, out var hit, SnapDistance, NavMesh.AllAreas)) return false;
            transform.position = hit.position;
            _destination = null;
            return true;
        }

        void Step(float dt)
        {
            if (isStopped || _destination is not { } d) return;
            Vector2 pos = transform.position;
            var dist = Vector2.Distance(pos, d);
            if (dist <= stoppingDistance || dist == 0f) return;
            var next = dist <= speed * dt ? (Vector2)d : pos + ((Vector2)d - pos) / dist * (speed * dt);
            transform.position = new Vector3(next.x, next.y, transform.position.z);
        }

        internal static void StepAll(float dt)
        {
            if (dt <= 0f) return;
            foreach (var agent in LiveComponents.Of<NavMeshAgent>().ToList())
                if (agent.isActiveAndEnabled) agent.Step(dt);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }
}
