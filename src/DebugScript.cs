/*
 * Makes a NavMesh agent flee whenever any target-mask collider is within dangerRadius. Each frame
 * it picks a walkable point range units away from the player, sets that point as the destination,
 * and draws debug rays for the tried and chosen points.
 */
using UnityEngine;
using UnityEngine.AI;

public class DebugScript : MonoBehaviour
{
    [SerializeField]
    private LayerMask targetMask;

    [SerializeField]
    private float dangerRadius;

    [SerializeField]
    private Transform player;

    [SerializeField]
    private NavMeshAgent navMeshAgent;
    
    private bool _enemyInDangerRadius;

    public float range;
    
 
    void Start() {

        if (navMeshAgent != null)
        {
            // Stops the agent from rotating the transform or aligning it to the NavMesh up axis,
            // which leaves the object's XY orientation alone.
            navMeshAgent.updateRotation = false;
            navMeshAgent.updateUpAxis = false;
        }
    }

    void Update()
    {
        _enemyInDangerRadius =
            Physics2D.OverlapCircle(transform.position, dangerRadius, targetMask);
        if (_enemyInDangerRadius)
        {
            var targetPosition = GetRunAwayPosition(player.position);
            Debug.DrawRay(targetPosition, Vector3.up, Color.blue, 1f);
            navMeshAgent.SetDestination(targetPosition);
        }
    }
    
    Vector3 GetRunAwayPosition(Vector3 targetPoint)
    {
        var runAwayDirecction = (transform.position - targetPoint).normalized;

        var angleStep = 60f;
        // Six candidates at 60 degree steps, starting straight away from the player; i = 3 turns
        // 180 degrees, toward the player. The first candidate that samples onto a Walkable area
        // within range wins. If none does, the agent's own position is returned and it stays put.
        var steps = 360 / angleStep;
        for (int i = 0; i < steps; i++)
        {
            Vector3 direction = Quaternion.Euler(0, 0, angleStep * i) * runAwayDirecction;
            Vector3 candidatePoint = transform.position + direction * range;
            Debug.DrawRay(candidatePoint, Vector3.up, Color.red, 1f);
            if (NavMesh.SamplePosition(candidatePoint, out var hit, range, 1 << NavMesh.GetAreaFromName("Walkable")))
            {
                return hit.position;
            }
        }
        return transform.position;
    }
}
