/*
 * Moves a NavMesh character through a repeating list of scheduled actions. Each action runs as a
 * coroutine that either sets an animator flag for a set time or walks to a random point inside a
 * rectangle. By day, Start begins the loop; at night it puts the character to sleep if isNeedSleep
 * is set. Sleep stops every coroutine and freezes the agent, and Unsleep restarts the loop.
 * currentActionIndex is kept across these interruptions, so the loop resumes at the action that
 * was cut off. Agent rotation and up-axis updates are turned off so movement stays in a 2D plane.
 */
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class CharacterAI : MonoBehaviour
{
    [System.Serializable]
    public class ScheduledAction
    {
        public Enum.ActionType type;
        public float duration; // Длительность действия (для анимации или бездействия)
    }

    [Header("Settings")] public List<ScheduledAction> actionSchedule = new List<ScheduledAction>();
    [SerializeField] private bool isNeedSleep;
    private NavMeshAgent agent;
    private Animator animator;
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// Index of the action to run next. Sleep and Unsleep do not reset it, so an interrupted action
    /// is run again from its start.
    /// </summary>
    private int currentActionIndex;
    private Coroutine performActions;

    /// <summary>
    /// Together with moveAreaMin, this bounds the random walk targets; x and y are drawn
    /// independently.
    /// </summary>
    [Header("Movement Settings")] [SerializeField]
    private Vector2 moveAreaMax;

    [SerializeField] private Vector2 moveAreaMin;

    private static readonly int WalkAnimation = Animator.StringToHash("Walk");
    private static readonly int EatAnimation = Animator.StringToHash("Eat");
    private static readonly int SleepAnimation = Animator.StringToHash("Sleep");
    private static readonly int MineAnimation = Animator.StringToHash("Mine");

    #region UnityCallbacks

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        // A NavMeshAgent normally turns and tilts its object in 3D. Here facing is shown only
        // through spriteRenderer.flipX.
        agent.updateRotation = false;
        agent.updateUpAxis = false;
    }

    private void Start()
    {
        // DayNightCycle.Instance must already exist when Start runs.
        if (!DayNightCycle.Instance.IsNight)
            StartPerformActions();
        else
        {
            if (isNeedSleep)
                Sleep();
        }
    }

    #endregion

    public void Sleep()
    {
        if (performActions != null)
            StopCoroutine(performActions);
        
        // Also stops any nested MoveToRandomPoint or PerformActionBool coroutine that the loop
        // started on this component.
        StopAllCoroutines();
        animator.SetBool(WalkAnimation, false);
        animator.SetBool(EatAnimation, false);
        agent.isStopped = true;
        animator.SetBool(SleepAnimation, true);
    }

    public void Unsleep()
    {
        animator.SetBool(SleepAnimation, false);
        agent.isStopped = false;
        // Starts the loop even when actionSchedule is empty; PerformActions then ends at once.
        performActions = StartCoroutine(PerformActions());
    }

    private void StartPerformActions()
    {
        if (actionSchedule.Count > 0)
            performActions = StartCoroutine(PerformActions());
    }

    private IEnumerator PerformActions()
    {
        while (true)
        {
            // Checked on every pass, so emptying the list at runtime ends the loop instead of
            // failing on the index.
            if (actionSchedule.Count == 0)
                yield break;

            ScheduledAction action = actionSchedule[currentActionIndex];

            switch (action.type)
            {
                case Enum.ActionType.MoveToRandomPoint:
                    yield return StartCoroutine(MoveToRandomPoint());
                    break;

                case Enum.ActionType.Eat:
                    yield return StartCoroutine(PerformActionBool(EatAnimation, action.duration));
                    break;

                case Enum.ActionType.Sleep:
                    yield return StartCoroutine(PerformActionBool(SleepAnimation, action.duration));
                    break;

                case Enum.ActionType.Mine:
                    yield return StartCoroutine(PerformActionBool(MineAnimation, action.duration));
                    break;

                case Enum.ActionType.Idle:
                    yield return StartCoroutine(PerformIdle(action.duration));
                    break;
            }

            // Wraps back to the start: with 3 actions, index 2 becomes (2 + 1) % 3 = 0.
            currentActionIndex = (currentActionIndex + 1) % actionSchedule.Count;
        }
    }

    private IEnumerator MoveToRandomPoint()
    {
        Vector2 targetPosition = new Vector2(Random.Range(moveAreaMin.x, moveAreaMax.x),
            Random.Range(moveAreaMin.y, moveAreaMax.y));

        bool isLeft = targetPosition.x < transform.position.x;
        NavMeshHit hit;

        int attempts = 10;
        int currentAttempt = 0;
        bool isFind = false;

        while (currentAttempt < attempts && !isFind)
        {
            // Snaps the random point to the nearest NavMesh position within 1 unit. A miss draws a
            // new point, and after 10 misses the search gives up.
            if (NavMesh.SamplePosition(targetPosition, out hit, 1f, NavMesh.AllAreas))
            {
                agent.SetDestination(hit.position);
                isFind = true;
                animator.SetBool(WalkAnimation, true);
            }
            else
            {
                targetPosition = new Vector2(Random.Range(moveAreaMin.x, moveAreaMax.x),
                    Random.Range(moveAreaMin.y, moveAreaMax.y));
                isLeft = targetPosition.x < transform.position.x;
                currentAttempt++;
            }
        }

        // With no reachable point, the action ends without moving and the loop goes on to the next
        // action.
        if (!isFind)
            yield break;

        spriteRenderer.flipX = isLeft;

        // pathPending covers the frames before the path is computed, when remainingDistance cannot
        // yet be relied on.
        while (agent.pathPending || agent.remainingDistance > agent.stoppingDistance)
            yield return null;

        animator.SetBool(WalkAnimation, false);
    }

    /// <summary>
    /// Holds the bool on for the duration, then clears it so the animator leaves that state.
    /// </summary>
    private IEnumerator PerformActionBool(int animationId, float duration)
    {
        animator.SetBool(animationId, true);
        yield return new WaitForSeconds(duration);
        animator.SetBool(animationId, false);
    }

    private IEnumerator PerformActionTrigger(int animationId, float duration)
    {
        animator.SetTrigger(animationId);
        yield return new WaitForSeconds(duration);
    }

    private IEnumerator PerformIdle(float duration)
    {
        yield return new WaitForSeconds(duration);
    }
}
