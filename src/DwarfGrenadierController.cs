/*
 * Runs a boss enemy that starts acting only after SetWarriorState(true) and then polls every 0.2
 * seconds for colliders on targetMask. On each poll it picks one reaction: drop a minefield and
 * run away when a target is inside dangerRadius, throw three dynamite sticks, throw one bomb, or
 * walk toward the nearest visible target. Throws and the run-away walk are coroutines that the
 * polling loop yields to, so one runs at a time and polling resumes after it ends. The flags
 * isCanRun and isCanAttack link them: starting a run clears both, reaching the run-away point sets
 * isCanAttack again, and a finished throw sets isCanRun again, so a second run needs a throw
 * first. Damage and Dead end the fight by stopping every coroutine and raising the defeat and
 * experience events.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Buffs;
using Enum;
using Events.Event;
using Random = UnityEngine.Random;

/// <summary>
/// контроллер Дядюшки Гранаты
/// </summary>
public class DwarfGrenadierController : MonoBehaviour, IDamage, ISpeedBuff
{
    /// <summary>
    /// Parameter hashes are computed once, so the animator calls below use ints instead of looking
    /// up strings.
    /// </summary>
    private static readonly int AnimatorWalk = Animator.StringToHash("Walk");
    private static readonly int AnimatorThrowBomb = Animator.StringToHash("ThrowBomb");
    private static readonly int AnimatorThrowDynamite = Animator.StringToHash("ThrowDynamite");
    private static readonly int AnimatorDead = Animator.StringToHash("Dead");

    [Header("Атакующие предметы")]
    [SerializeField] private BallisticProjectileAbstract dynamite;
    [SerializeField] private BallisticProjectileAbstract bomb;
    [SerializeField] private Minefield minefield;
    
    [Header("Компоненты")]
    [SerializeField] private NavMeshAgent navMeshAgent;
    [SerializeField] private Animator animator;
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private Unit unit;
    [SerializeField] private HealthBar healthBar;
    [SerializeField] private Collider2D colliderDwarf;
    [SerializeField] private SpeechBubbleDialogue speechBubbleDialogue;
    [SerializeField] private NavMeshHelper navMeshHelper;
    [SerializeField] private BuffableEntity buffableEntity;
    public SpeechBubbleDialogue SpeechBubbleDialogue => speechBubbleDialogue;
    public NavMeshHelper NavMeshHelper => navMeshHelper;
    
    /// <summary>
    /// Cooldowns in seconds. Each use stores Time.time plus the matching rate in the _next field
    /// below.
    /// </summary>
    [SerializeField] private float bombFireRate;
    [SerializeField] private float dynamiteFireRate;
    [SerializeField] private float minefieldFireRate;
    /// <summary>
    /// These start at zero, so no cooldown blocks the first use.
    /// </summary>
    private float _nextBomb;
    private float _nextDynamite;
    private float _nextMinefield;
    /// <summary>
    /// The comparison is strict. With dynamiteFireRate 4 and a throw finishing at 10 s, dynamite is
    /// ready again only after 14 s.
    /// </summary>
    private bool isDynamiteReady => Time.time > _nextDynamite;
    private bool isBombReady => Time.time > _nextBomb;
    //Дистанция атаки
    [SerializeField] private float distanceAttackBomb;
    [SerializeField] private float distanceAttackDynamite;
    /// <summary>
    /// Projectiles spawn here, and GetClosesEnemy centres its search circle here rather than on the
    /// dwarf.
    /// </summary>
    [SerializeField] private Transform crosshair;

    [Header("Состояние поиск")]
    [SerializeField] private float viewRadius;
    [SerializeField] private LayerMask targetMask;
    /// <summary>
    /// GetClosesEnemy(false) raycasts against attackObstacleMask and GetClosesEnemy(true) against
    /// searchObstacleMask.
    /// </summary>
    [SerializeField] private LayerMask attackObstacleMask;
    [SerializeField] private LayerMask searchObstacleMask;
    bool _enemyInSightRange;
    private bool _enemyInAttackBomb;
    private bool _enemyInAttackDynamite;
    private bool _enemyInDangerRadius;
    /// <summary>
    /// A target inside this radius triggers the minefield and, when isCanRun allows it, the
    /// run-away walk.
    /// </summary>
    [SerializeField] private float dangerRadius;

    [Header("Звуки")] [SerializeField] private SoundTypeEnum deadSoundType;
    [SerializeField] private SoundTypeEnum attackSoundType;
    
    [Header("Events")]
    [SerializeField] private VoidEvent onBossDefeated;
    [SerializeField] private IntEvent onTakeExpEvent;
    private Transform _target;
    private Vector2 _directionToMove;

    //Скорость передвижения 
    [Header("Настройка способностей")]
    [SerializeField] private float speed = 2f;
    
    [Header("Настройка атаки")]
    [SerializeField] private bool isWarrior = true;
    /// <summary>
    /// Cleared when a run starts and set again only by a completed throw.
    /// </summary>
    [SerializeField] private bool isCanRun = true;
    /// <summary>
    /// Cleared when a run starts and set again when WalkToPointCoroutine reaches its destination.
    /// </summary>
    [SerializeField] private bool isCanAttack = true;

    /// <summary>
    /// Kept so that SetWarriorState(false) can stop the polling loop it started.
    /// </summary>
    private UnityEngine.Coroutine npcWorkUpdateCoroutine;

    /// <summary>
    /// Задает состояние NPC (боевой или нет)
    /// </summary>
    public void SetWarriorState(bool isActive)
    {
        isWarrior = isActive;

        // Turning combat on shows the health bar and starts polling. Turning it off stops only
        // that stored coroutine.
        if (isActive)
        {
            healthBar.Active();
            npcWorkUpdateCoroutine = StartCoroutine(NpcWorkUpdate());
        }
        else
        {
            if (npcWorkUpdateCoroutine != null)
            {
                StopCoroutine(npcWorkUpdateCoroutine);
            }
        }
    }

    /// <summary>
    /// Наносит урон персонажу
    /// </summary>
    /// <param name="damage">Количество урона</param>
    /// <param name="damageType">Тип урона (проникающий/непроникающий)</param>
    public void Damage(float damage, DamageTypeEnum damageType, WeaponTypeEnum weaponType, System.Collections.Generic.List<TimedBuff> buffs = null)
    {
        // Hits are ignored outside combat, including after death, because Dead clears isWarrior.
        if (isWarrior == false) return;
        
        // The popup appears before the health check, so the killing hit shows its number too. With
        // no popup manager, the popup is skipped.
        DamagePopup.DamagePopupManager.Instance?.GetPopup().Setup(damage, DamageColorEnum.EnemyDamage, transform.position);

        // A true result is treated as the killing hit: the bar is hidden instead of updated, and
        // any buffs from that hit are dropped.
        if (unit.Damage(damage))
        {
            Dead();
            healthBar.Hide();

            return;
        }
        
        healthBar.ChangeBar(unit.CurrentHealthPoint);
        
        // Buffs are applied only on hits the dwarf survives.
        if(buffs != null)
        {
            foreach (var buff in buffs)
            {
                buffableEntity.AddBuff(buff);
            }
        }
    }

    private void Start()
    {
        // The bar is sized to full health but stays hidden until SetWarriorState(true) activates
        // it.
        healthBar.Init(unit.HealthPoint);
        healthBar.Hide();
        if (navMeshAgent != null)
        {
            // The agent moves the object without rotating it or tilting its up axis, because
            // facing is shown by flipping the sprite instead.
            navMeshAgent.updateRotation = false;
            navMeshAgent.updateUpAxis = false;
        }
    }

    /// <summary>
    /// Смерть персонажа
    /// </summary>
    private void Dead()
    {
        if (isWarrior == false) return;
        
        // Every routine stops, including a throw or a flight the work loop is waiting on.
        StopAllCoroutines();
        // The bubble text goes through the localization lookup before it is shown.
        speechBubbleDialogue.Talk(LifeLocalization.GetTranslationText("Я проиграл..?"));

        onBossDefeated.Raise();
        onTakeExpEvent.Raise(400);

        // isWarrior is cleared after the events fire, so later Damage or Dead calls do nothing.
        isWarrior = false;

        AudioManager.Instance.PlaySound2D(deadSoundType);
        animator.SetBool(AnimatorDead, true);
        StopCoroutine(npcWorkUpdateCoroutine);
        // The agent is stopped before it is disabled, and the collider is turned off so hits no
        // longer reach the body.
        navMeshAgent.isStopped = true;

        navMeshAgent.enabled = false;
        colliderDwarf.enabled = false;
        // The EnemyDead layer takes the body out of any layer mask that does not include that
        // layer.
        gameObject.layer = LayerMask.NameToLayer("EnemyDead");
    }

    /// <summary>
    /// Основная логика в состоянии охраны
    /// </summary>
    private IEnumerator NpcWorkUpdate()
    {
        while (isWarrior)
        {
            // Four overlap tests per poll. Any collider on targetMask inside a radius sets that
            // flag.
            _enemyInSightRange = Physics2D.OverlapCircle(transform.position, viewRadius, targetMask);
            _enemyInAttackBomb = Physics2D.OverlapCircle(transform.position, distanceAttackBomb, targetMask);
            _enemyInAttackDynamite = Physics2D.OverlapCircle(transform.position, distanceAttackDynamite, targetMask);
            _enemyInDangerRadius = Physics2D.OverlapCircle(transform.position, dangerRadius, targetMask);

            if (_enemyInSightRange)
            {
                // _target is used for chasing and checks for obstacles with searchObstacleMask.
                // The attacks below use a separate lookup against attackObstacleMask, which can
                // return null even while _target is set.
                _target = GetClosesEnemy(true);
                if (_enemyInAttackBomb || _enemyInAttackDynamite || _enemyInDangerRadius)
                {
                    Transform enemy = GetClosesEnemy(false);
                    if (enemy != null && _enemyInDangerRadius)
                    {
                        // The minefield has its own cooldown and is dropped whether or not the
                        // dwarf can run this time.
                        if (Time.time > _nextMinefield)
                        {
                            AudioManager.Instance?.PlaySound2D(attackSoundType);
                            Instantiate(minefield, transform.position, Quaternion.identity);
                            _nextMinefield = Time.time + minefieldFireRate;
                        }

                        // A run starts only if a throw has completed since the last run. continue
                        // skips the 0.2 s wait, so the next poll begins as soon as the walk ends.
                        if (isCanRun)
                        {
                            isCanRun = false;
                            isCanAttack = false;
                            Vector3 point = GetRunAwayPosition(enemy.position);
                            // Yielding the IEnumerator makes the loop wait until the walk
                            // coroutine finishes.
                            yield return WalkToPointCoroutine(point);
                            continue;
                        }
                    }

                    // Dynamite is checked before the bomb, so when both are ready and in range,
                    // dynamite is thrown. continue again skips the wait after the throw.
                    if (enemy != null && _enemyInAttackDynamite && isCanAttack && isDynamiteReady)
                    {
                        yield return AttackEnemyDynamite(enemy);
                        continue;
                    }

                    if (enemy != null && _enemyInAttackBomb && isCanAttack && isBombReady)
                    {
                        yield return AttackEnemyBomb(enemy);
                        continue;
                    }

                    // When a target is in some attack radius but no throw is possible, the dwarf
                    // keeps walking toward the target it can see.
                    if (_target != null)
                    {
                        ChaseEnemy(_target);
                    }
                }
                else if (_target != null)
                {
                    ChaseEnemy(_target);
                }
            }

            // Poll interval. It applies only when no throw or run took place on this pass.
            yield return new WaitForSeconds(0.2f);
        }
    }

    private IEnumerator AttackEnemyDynamite(Transform enemy)
    {
        // Setting the destination to the current position halts the agent in place for the throw.
        navMeshAgent.SetDestination(transform.position);
        animator.SetFloat(AnimatorWalk, 0f);

        if (Time.time > _nextDynamite)
        {
            LookAt(enemy);
            animator.SetTrigger(AnimatorThrowDynamite);
            // The 0.3 s wait lets the throw animation play before the sticks spawn. The cooldown
            // and isCanRun are set only after this wait.
            yield return new WaitForSeconds(0.3f);
            AudioManager.Instance?.PlaySound2D(attackSoundType);


            // Each of the three sticks gets its own random landing point within 0.6 units of the
            // enemy.
            for (int i = 0; i < 3; i++)
            {
                var dynamiteTemp = Instantiate(dynamite, crosshair.position, Quaternion.identity);
                dynamiteTemp.Init(crosshair, GetRandomPointInCircle(enemy));
            }

            _nextDynamite = Time.time + dynamiteFireRate;
            // A completed throw allows the next run-away.
            isCanRun = true;
        }
    }

    private IEnumerator AttackEnemyBomb(Transform enemy)
    {
        navMeshAgent.SetDestination(transform.position);
        animator.SetFloat(AnimatorWalk, 0f);

        if (Time.time > _nextBomb)
        {
            LookAt(enemy);
            animator.SetTrigger(AnimatorThrowBomb);
            // The bomb waits 0.5 s and, unlike dynamite, is aimed at the enemy's exact position at
            // release.
            yield return new WaitForSeconds(0.5f);
            AudioManager.Instance?.PlaySound2D(attackSoundType);
            var bombTemp = Instantiate(bomb, crosshair.position, Quaternion.identity);
            bombTemp.Init(crosshair, enemy.transform.position);
            _nextBomb = Time.time + bombFireRate;
            isCanRun = true;
        }
    }

    private Vector2 GetRandomPointInCircle(Transform target)
    {
        // The square root spreads points evenly over the disc's area instead of bunching them at
        // the centre. For example, Random.value 0.25 gives scale 0.3, halfway to the 0.6 edge.
        var ang = Random.value * Mathf.PI * 2;
        var scale = Mathf.Sqrt(Random.value) * 0.6f;
        var x = target.position.x + scale * Mathf.Cos(ang);
        var y = target.position.y + scale * Mathf.Sin(ang);
        return new Vector2(x, y);
    }

    private void LookAt(Transform target)
    {
        Vector2 lookDirection = target.position - transform.position;
        // A target at exactly the dwarf's position leaves the sprite as it is.
        if (lookDirection.magnitude > 0)
        {
            lookDirection.Normalize();
            spriteRenderer.flipX = lookDirection.x < 0;
        }
    }

    /// <summary>
    /// Получить ближайшего соперника, с учетом препятствий или без
    /// </summary>
    /// <param name="isIgnoreObstacle"></param>
    /// <returns></returns>
    private Transform GetClosesEnemy(bool isIgnoreObstacle)
    {
        // Searches a circle of viewRadius around the crosshair for colliders on targetMask.
        var targetsInViewRadius = Physics2D.OverlapCircleAll(crosshair.position, viewRadius, targetMask);
        var filteredTargets = new System.Collections.Generic.List<Transform>();
        foreach (var t in targetsInViewRadius)
        {
            var target = t.transform;
            Vector3 dirToTarget = (target.position - transform.position).normalized;
            // Vector3.Angle returns at most 180, so this test passes every direction except one
            // exactly opposite transform.forward.
            if (Vector3.Angle(transform.forward, dirToTarget) < 180f)
            {
                float distToTarget = Vector3.Distance(crosshair.position, target.position);
                // The ray starts at the dwarf but takes its length from the crosshair-to-target
                // distance. A hit on the chosen obstacle mask excludes the target.
                bool hitObstacle = Physics2D.Raycast(transform.position, dirToTarget, distToTarget,
                    isIgnoreObstacle ? searchObstacleMask : attackObstacleMask);
                if (!hitObstacle)
                {
                    filteredTargets.Add(target.transform);
                }
            }
        }

        // Survivors are sorted by distance from the dwarf, and the nearest one is returned, or
        // null if none passed.
        var minDist = filteredTargets.OrderBy(item => Vector3.Distance(transform.position, item.position));
        return minDist.Count() > 0 ? minDist.First().transform : null;
    }

    
    
    private void ChaseEnemy(Transform target)
    {
        _directionToMove = (target.position - transform.position).normalized;
        spriteRenderer.flipX = _directionToMove.x < 0;
        // The destination is the target's position at this poll. It is refreshed only on the next
        // poll.
        navMeshAgent.SetDestination(target.position);
        animator.SetFloat(AnimatorWalk, 1f);
    }

    /// <summary>
    /// Получить позицию, в которой можно убежать от игрока
    /// </summary>
    private Vector3 GetRunAwayPosition(Vector3 targetPoint)
    {
        animator.SetFloat(AnimatorWalk, 1f);
        // Tries six directions 60 degrees apart, starting straight away from the threat, and
        // places a candidate 3 units out in each. The first candidate with walkable NavMesh within
        // 3 units wins. For example, with the threat to the right, the first probe lies 3 units to
        // the left.
        float raduis = 3f;
        Vector3 dir = (transform.position - targetPoint).normalized;

        float stepDegreeAngle = 60f;
        float loopCount = 360 / stepDegreeAngle;

        for (int i = 0; i < loopCount; i++)
        {
            Vector3 testDir = Quaternion.Euler(0, 0, stepDegreeAngle * i) * dir;

            if (NavMesh.SamplePosition(transform.position + testDir * raduis, out var hit, raduis,
                    1 << NavMesh.GetAreaFromName("Walkable")))
            {
                // The sprite faces straight away from the threat, even when a rotated direction
                // was the one chosen.
                _directionToMove = dir.normalized;
                spriteRenderer.flipX = _directionToMove.x < 0;
                return hit.position;
            }
        }

        // If no direction finds walkable NavMesh, the dwarf's own position is returned, so the
        // walk ends almost at once.
        return transform.position;
    }

    /// <summary>
    /// Двигает персонажа до определенной точки
    /// </summary>
    /// <param name="point">Локальная точка</param>
    private IEnumerator WalkToPointCoroutine(Vector2 point)
    {
        animator.SetFloat(AnimatorWalk, 1f);
        // The point is a Vector2, so the destination's z is zero.
        navMeshAgent.SetDestination(point);

        // The loop waits until the agent has stopped at the end of its path (within its stopping
        // distance plus 0.1 units), so an unreachable point ends the walk where the path ends.
        while (navMeshAgent.pathPending || navMeshAgent.remainingDistance > navMeshAgent.stoppingDistance + 0.1f)
        {
            _directionToMove = (point - (Vector2)transform.position).normalized;
            spriteRenderer.flipX = _directionToMove.x < 0;
            // A zero-second wait resumes on the next frame, so facing is updated every frame while
            // walking.
            yield return new WaitForSeconds(0f);
        }

        animator.SetFloat(AnimatorWalk, 0f);
        // The agent is halted where it stands, and throws are allowed again now that the run is
        // over.
        navMeshAgent.SetDestination(transform.position);
        isCanAttack = true;
    }


    /// <summary>
    /// Данные по увеличению скорости
    /// </summary>
    private System.Collections.Generic.Dictionary<string, float> speedBuffs = new System.Collections.Generic.Dictionary<string, float>();

    /// <summary>
    /// Добавить изменение скорости
    /// </summary>
    /// <param name="guid">id изменения</param>
    /// <param name="speedIncrease">Велечина скорости</param>
    public void AddSpeedBuff(string guid, float speedIncrease)
    {
        // The same id overwrites its earlier value instead of stacking.
        speedBuffs[guid] = speedIncrease;
        navMeshAgent.speed = CurrentMoveSpeed();
    }

    /// <summary>
    /// Удалить изменение скорости по id
    /// </summary>
    /// <param name="guid"></param>
    public void DeleteSpeedBuff(string guid)
    {
        // Removing an unknown id changes nothing, but the speed is still recomputed.
        if (speedBuffs.ContainsKey(guid))
        {
            speedBuffs.Remove(guid);
        }

        navMeshAgent.speed = CurrentMoveSpeed();
    }

    /// <summary>
    /// Показать текущую скорость
    /// </summary>
    private float CurrentMoveSpeed()
    {
        // With base speed 2 and buffs 0.5 and -0.2, the speed is 2 × 1.3 = 2.6.
        return this.speed * (1 + speedBuffs.Values.Sum());
    }
}
