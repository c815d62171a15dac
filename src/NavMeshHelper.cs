/*
 * Moves a sprite character with a NavMeshAgent toward a target transform or a fixed point. It sets
 * the Walk animator value and flips the sprite toward the direction of travel. Each walk runs as a
 * coroutine that polls until the character is within stopDistance. It then raises the optional
 * arrival event, stops the walk animation and sets the agent's destination to its own position to
 * halt it. Walk re-targets every 0.2 s, so a moving target is followed. WalkToPoint sets the
 * destination once and checks each second.
 */
using UnityEngine;
using UnityEngine.AI;
using Event = Events.Event;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(SpriteRenderer))]
public class NavMeshHelper : MonoBehaviour
{
    private static readonly int Walk1 = Animator.StringToHash("Walk");
    [SerializeField] private NavMeshAgent navMeshAgent;
    [SerializeField] private Animator animator;
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private float stopDistance;
    [SerializeField] private bool isInverse;

    [SerializeField] private Event.VoidEvent OnArrivedPlace;
    private Vector3 _directionToMove;
    private Transform target;

    private void Awake()
    {
        // Turning these off stops the agent from rotating the 2D sprite out of the XY plane.
        navMeshAgent.updateRotation = false;
        navMeshAgent.updateUpAxis = false;
    }


    public void Walk(Transform target)
    {
        this.target = target;
        StartCoroutine(WalkToPlace());
    }

    public void WalkToPoint(Vector2 point)
    { 
        StartCoroutine(WalkToPointCoroutine(point));
    }

    private System.Collections.IEnumerator WalkToPlace()
    {
        navMeshAgent.enabled = true;
        animator.SetFloat("Walk", 1);


        while(Vector2.Distance(transform.position,target.position) > stopDistance)
        {
            navMeshAgent.SetDestination(target.position);
            _directionToMove = ((Vector2)target.position - (Vector2)transform.position).normalized;
            // isInverse swaps which side counts as facing, for sprites drawn facing the other way.
            spriteRenderer.flipX = isInverse ? _directionToMove.x < 0 : _directionToMove.x > 0;
            yield return new WaitForSeconds(0.2f);
        }

        if(OnArrivedPlace != null)
        {
            OnArrivedPlace.Raise();
        }

        animator.SetFloat("Walk", 0);
        navMeshAgent.SetDestination(transform.position);
    }


    private System.Collections.IEnumerator WalkToPointCoroutine(Vector2 point)
    {
        navMeshAgent.enabled = true;
        animator.SetFloat("Walk", 1);
        navMeshAgent.SetDestination(point);

        while (Vector2.Distance(transform.position, point) > stopDistance)
        {
            _directionToMove = (point - (Vector2)transform.position).normalized;
            spriteRenderer.flipX = isInverse ? _directionToMove.x < 0 : _directionToMove.x > 0;
            yield return new WaitForSeconds(1f);
        }

        if (OnArrivedPlace != null)
        {
            OnArrivedPlace.Raise();
        }

        animator.SetFloat("Walk", 0);
        navMeshAgent.SetDestination(transform.position);
    }
}
