using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Настройки передвижения фиксированного врага
/// </summary>
public class EnemyMovement : MonoBehaviour
{
    [SerializeField] private Vector3 _startPosition;
    [SerializeField] private bool isInverse;
    [Header("Компоненты для работы скрипта")]
    [SerializeField] private SpriteRenderer _spriteRenderer;
  
    private Vector2 dir;
    private static readonly int Walk = Animator.StringToHash("Walk");
    [SerializeField] private float stopDistance = 0.3f;
    private NavMeshAgent _navMeshAgent;
    private Animator _enemyAnimator;

    public Vector3 StartPosition
    {
        get => _startPosition;
        set => _startPosition = value;
    }

    /// <summary>
    /// Направление последнего движения; ноль, пока врагу некуда идти
    /// </summary>
    public Vector2 Direction => dir;

    private void Start()
    {
        _startPosition = transform.position;
        transform.eulerAngles = new Vector2(0, 0);
    }

    public void Init(NavMeshAgent navMeshAgent, Animator enemyAnimator)
    {
        this._navMeshAgent = navMeshAgent;
        this._enemyAnimator = enemyAnimator;
    }
    
    /// <summary>
    /// Позиция - неподвижная передвижение к неподвижному объекту
    /// </summary>
    /// <param name="target">Цель, куда нужно передвигаться врагу</param>
    public void Move(Transform target)
    {
        // With no target, the enemy walks back to its start position, which PatrolWithDelay may
        // change to a patrol point.
        dir = (target != null ? target.position - transform.position : _startPosition - transform.position)
            .normalized;
        _navMeshAgent.SetDestination(target != null ? target.position : _startPosition);
        // isInverse is for sprites drawn facing the other way, so the flip test is reversed.
        _spriteRenderer.flipX = isInverse ? dir.x < 0 : dir.x > 0;
        
        // The walk animation plays while the agent is farther from its destination than its
        // stopping distance, so it stops once the agent halts there.
        _enemyAnimator.SetFloat(Walk, _navMeshAgent.remainingDistance > _navMeshAgent.stoppingDistance ? dir.sqrMagnitude : 0);
    }
    
    /// <summary>
    /// Действие - ожидать
    /// </summary>
    public void Idle()
    {
        _enemyAnimator.SetFloat(Walk, 0);
    }
}
