/*
 * Drives a regular enemy from Update. With a target, it uses its special ability when the target
 * is in range and the ability is ready. Otherwise, when the target is within distanceAttack, it
 * stands still and triggers an attack animation on a fireRate cooldown. Otherwise it moves through
 * EnemyMovement, toward the target or back to its start point. A coroutine fills the target every
 * 0.2 s; it starts the first time the enemy becomes visible or when SetupSettings asks for it.
 * Attack is public and not called here; it strikes at the position cached when the target was last
 * in range. If CanPatrol was called before Start, another coroutine periodically claims a free
 * point from PatrolPointsHolder and makes it the return point.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Buffs;
using Element;
using Enum;
using Events.Event;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

/// <summary>
/// These attributes add the listed components to the object, but the serialized fields below still
/// have to be assigned.
/// </summary>
[RequireComponent(typeof(EnemyStats))]
[RequireComponent(typeof(UnitEnemy), typeof(EnemyAttack))]
[RequireComponent(typeof(EnemyMovement), typeof(NavMeshAgent), typeof(CircleCollider2D))]
[RequireComponent(typeof(BuffableEntity))]
public class EnemyCore : MonoBehaviour, IDamage, ISpeedBuff
{
   [Header("Игровые настройки персонажа")]
   [SerializeField] protected EnemyTypeEnum enemyType;
   [SerializeField] protected SoundTypeEnum enemyDeadFx;
   [SerializeField] protected SoundTypeEnum attackSoundType;
   [SerializeField] protected int enemyExperience;
   
   [Header("Компоненты для работы разных функций")]
   [SerializeField] protected EnemyAttack enemyAttack;
   [SerializeField] protected EnemyMovement enemyMovement;
   [SerializeField] protected NavMeshAgent navMeshAgent;
   [SerializeField] protected Animator animator;
   [SerializeField] protected Collider2D _collider2D;
   [SerializeField] protected EnemyStats enemyStats;
   [SerializeField] protected BuffableEntity buffableEntity;

   [Header("Настройка передвижения")]
   [SerializeField] protected float speed;
   
   [Header("Настройка атаки")]
   [SerializeField] protected bool isMeleeAttack;
   [SerializeField] protected float distanceAttack;
   [SerializeField] protected float distanceAbility;
   [SerializeField] protected float fireRate;
   [SerializeField] protected Transform attackPoint;

   [Header("Зона видимости")]
   [SerializeField] private float viewRadius;
   [SerializeField] [Range(0, 360)] protected float viewAngle;
   [SerializeField] protected LayerMask targetMask;
   [SerializeField] protected LayerMask obstacleMask;

   [Header("Настройки дропа")]
   [SerializeField] protected UnitEnemy unit;
   [SerializeField] protected SpecialAttack specialAttack;

   [Header("Events")]
   [SerializeField] protected DropEvent OnEnemyDropEvent;
   [SerializeField] protected EnemyTypeEvent onEnemyDeadEvent;
   [SerializeField] protected IntEvent OnTakeExpEvent;
   
   #region SecretVariables

   /// <summary>
   /// Earliest time for the next regular attack. Abilities and melee hurts push it later.
   /// </summary>
   protected float _nextFire;
   protected Transform _target;
   /// <summary>
   /// The target's position when it was last inside attack range. Attack falls back to the world
   /// origin while this is null.
   /// </summary>
   protected Vector2? _cachedTarget;
   protected bool _isDead;
   
   protected static readonly int Hurt = Animator.StringToHash("Hurt");
   protected static readonly int DeadAnimation = Animator.StringToHash("Dead");
   protected static readonly int AttackAnimation = Animator.StringToHash("Attack");
   protected static readonly int AbilityAnimation = Animator.StringToHash("SpecialAbility");
   protected static readonly int AttackSpeedAnimation = Animator.StringToHash("AttackSpeed");
   #endregion
   /// <summary>
   /// While this is false, Update skips movement but still uses the ability and attacks in range.
   /// </summary>
   public bool CanMove { get; private set; } = true;
   /// <summary>
   /// For melee enemies, LookAt puts the attack point this many units from the centre toward the
   /// target, for example 0.4 units.
   /// </summary>
   [SerializeField] protected float aimPercent = 0.4f;
   public bool IsDead => _isDead;
   
   private Dictionary<string, float> speedBuffs = new Dictionary<string, float>();

   /// <summary>
   /// Start reads this once, so CanPatrol has to be called before Start for patrolling to begin.
   /// </summary>
   private bool isCanPatrol;
   private Coroutine findTargetsWithDelayCoroutine;
   [CanBeNull] 
   private string guidPatrolPosition;
   
   private void Start()
   {
      navMeshAgent.updateRotation = false;
      navMeshAgent.updateUpAxis = false;

      // Stats are calculated first because the attack's Init reads AdditionalDamage from them.
      enemyStats.Calculate();
      enemyMovement.Init(navMeshAgent, animator);
      enemyAttack.Init(enemyStats.AdditionalDamage);

      if (isCanPatrol)
      {
         StartCoroutine(PatrolWithDelay());
      }
   }

   public void SetCanMove(bool value)
   {
      CanMove = value;
   }

   /// <summary>
   /// Точка атаки
   /// </summary>
   public virtual void Attack()
   {
      // For melee enemies, LookAt first moves the attack point toward the cached position.
      LookAt(_cachedTarget ?? Vector2.zero);
      AudioManager.Instance.PlaySound3D(attackSoundType, transform.position);
      enemyAttack.TryDoDamage(_cachedTarget ?? Vector2.zero);
   }

   public void CanPatrol()
   {
      isCanPatrol = true;
   }

   protected virtual void Update()
   {
      if(this._isDead) return;
      //Если персонаж в области выполнения действий
      if (_target != null)
      {
         float distanceToTarget = Vector2.Distance(transform.position, _target.position);
         // The ability is checked first and returns without stopping the agent, so the enemy can
         // keep moving while using it.
         if (specialAttack != null && distanceToTarget <= distanceAbility && specialAttack.IsReadyAttack())
         {
            // The delay counts from now or from the pending attack time, whichever is later, so
            // repeated abilities stack onto it and a long-past attack time still gives the delay.
            _nextFire = Mathf.Max(_nextFire, Time.time) + 0.9f; 
            specialAttack.Ability(_target.position);

            return;
         }

         if (distanceToTarget <= distanceAttack)
         {
            // The position is cached for Attack. The agent stops and the walk animation is cleared
            // even while the cooldown is running.
            _cachedTarget = _target.position;
            navMeshAgent.isStopped = true;
            enemyMovement.Idle();

            if (Time.time > _nextFire)
            {
               // The animation speed is the inverse of the rate. With fireRate 0.5, the attack
               // plays at speed 2 and the next one comes 0.5 s later.
               float fireSpeed = 1 / fireRate;
               _nextFire = Time.time + fireRate;
               animator.SetFloat(AttackSpeedAnimation, fireSpeed);
               animator.SetTrigger(AttackAnimation);
            }

            return;
         }
      }

      if (CanMove)
      {
         // Out of range or with no target, the agent resumes. Move with a null target heads back
         // to StartPosition.
         navMeshAgent.isStopped = false;
         enemyMovement.Move(_target);
      }
   }

   private IEnumerator PatrolWithDelay()
   {
      // Random.Range with ints excludes its upper bound, so the first wait is 5 to 14 s and later
      // waits are 50 to 119 s.
      yield return new WaitForSeconds(Random.Range(5, 15));
      while (!_isDead)
      {
         // Patrolling ends for good when the holder reports it cannot patrol.
         if(PatrolPointsHolder.Instance.IsCanPatrol() == false) yield break;
         
         if (guidPatrolPosition != null)
         {
            // The old point is released before a new one is requested, so it can be handed back
            // again.
            PatrolPointsHolder.Instance.ReleasePosition(guidPatrolPosition);
         }
         
         var guid = PatrolPointsHolder.Instance.GetFreePositionGuid();
         // With no free point, StartPosition keeps its old value even though that point was
         // released.
         if (guid != null)
         {
            guidPatrolPosition = guid;
            enemyMovement.StartPosition = PatrolPointsHolder.Instance.AcquirePosition(guid).position;
         }

         yield return new WaitForSeconds(Random.Range(50, 120));
      }
   }

   private IEnumerator FindTargetsWithDelay(float delay)
   {
      while (true)
      {
         // The delay comes before each search, including the first.
         yield return new WaitForSeconds(delay);
         FindVisibleTargets();
      }
   }

   /// <summary>
   /// Ищет видимую цель
   /// </summary>
   private void FindVisibleTargets()
   {
      var targetsInViewRadius = Physics2D.OverlapCircleAll(transform.position, viewRadius, targetMask);
      // An empty circle returns early and keeps the previous _target.
      if (targetsInViewRadius.Length == 0) return;
      var filteredTargets = new List<Transform>();
      foreach (var t in targetsInViewRadius)
      {
         var target = t.transform;
         var dirToTarget = (target.transform.position - transform.position).normalized;
         // Only targets within half of viewAngle on either side of the direction the enemy last
         // walked count (any direction while it has not walked), and targets behind an obstacle
         // are skipped.
         if (Vector3.Angle(enemyMovement.Direction, dirToTarget) <= viewAngle / 2)
         {
            float distToTarget = Vector3.Distance(transform.position, target.transform.position);
            //сохраняем все видимые цели в массив
            bool hitObstacle = Physics2D.Raycast(transform.position, dirToTarget, distToTarget, obstacleMask);
            if (!hitObstacle)
            {
               filteredTargets.Add(target.transform);
            }
         }
      }
      // The nearest target that passed both checks becomes _target, or null when none did.
      var minDist = filteredTargets.OrderBy(item => Vector3.Distance(transform.position, item.position));
      _target = minDist.Count() > 0 ? minDist.First().transform : null;
   }



   protected void LookAt(Vector2 target)
   {
      Vector2 lookDirection = target - (Vector2) transform.position;
      if (lookDirection.magnitude > 0)
      {
         lookDirection.Normalize();
         // Only melee enemies move their attack point. For others, the method has no effect.
         if (isMeleeAttack)
         {
            lookDirection *= aimPercent;
            attackPoint.transform.localPosition = lookDirection;
         }
      }
   }

   public void Damage(float damage, DamageTypeEnum damageType, WeaponTypeEnum weaponType, List<TimedBuff> buffs = null)
   {
      DamagePopup.DamagePopupManager.Instance?.GetPopup().Setup(damage, DamageColorEnum.EnemyDamage, transform.position);
      // A true result is the killing hit. The drop event fires only if it is assigned, while the
      // dead and experience events are raised unconditionally.
      if (unit.TakeDamage(damage))
      {
         Dead();
         if (OnEnemyDropEvent != null)
         {
            OnEnemyDropEvent.Raise(new DropEntity(enemyType, transform.position));
         }
         AudioManager.Instance.PlaySound2D(enemyDeadFx);
         onEnemyDeadEvent.Raise(new EnemyEntity(enemyType));
         OnTakeExpEvent.Raise(enemyExperience);

         return;
      }
      // Melee hits play the hurt animation and delay the next attack by 0.15 s, counted from the
      // later of now and the pending attack time.
      if (weaponType == WeaponTypeEnum.Melee)
      {
         animator.SetTrigger(Hurt);
         _nextFire = Mathf.Max(_nextFire, Time.time) + 0.15f;
      }

      // Each hit taken while no target is known widens viewRadius by 2 units, and the change
      // stays.
      if (_target == null)
      {
         viewRadius += 2;
      }
      // Buffs are applied only on hits the enemy survives.
      buffs?.ForEach(buffableEntity.AddBuff);
   }

   public void SetupSettings(float newViewRadius, LayerMask newObstacleMask, bool isNeedStartCoroutine)
   {
      // Replaces the view radius and obstacle mask. It can also start the target search,
      // overwriting the stored handle.
      this.viewRadius = newViewRadius;
      this.obstacleMask = newObstacleMask;
      
      if (isNeedStartCoroutine)
      {
         findTargetsWithDelayCoroutine = StartCoroutine(FindTargetsWithDelay(.2f));
      }
   }
   
   /// <summary>
   /// Добавить изменение скорости
   /// </summary>
   /// <param name="guid">id изменения</param>
   /// <param name="speedIncrease">Велечина скорости</param>
   public void AddSpeedBuff(string guid, float speedIncrease)
   {
      // The same id overwrites its value, and the agent speed is recomputed from all stored buffs.
      this.speedBuffs[guid] = speedIncrease;
      this.navMeshAgent.speed = CurrentMoveSpeed();
   }

   /// <summary>
   /// Удалить изменение скорости по id
   /// </summary>
   /// <param name="guid"></param>
   public void DeleteSpeedBuff(string guid)
   {
      if (this.speedBuffs.ContainsKey(guid))
      {
         this.speedBuffs.Remove(guid);
      }
      this.navMeshAgent.speed = CurrentMoveSpeed();
   }

   private float CurrentMoveSpeed()
   {
      // With speed 3 and one buff of -0.5, the agent moves at 3 × 0.5 = 1.5.
      return speed * (1 + this.speedBuffs.Values.Sum());
   }

   protected virtual void Dead()
   {
      // Setting _isDead stops Update, ends the patrol loop on its next pass, and blocks
      // OnBecameVisible from starting a search.
      _isDead = true;
      unit.HealthBar.Hide();
      navMeshAgent.isStopped = true;
      navMeshAgent.enabled = false;
      _collider2D.enabled = false;
      animator.SetBool(DeadAnimation, true);
      // The EnemyDead layer takes the body out of any layer mask that does not include that layer.
      gameObject.layer = LayerMask.NameToLayer("EnemyDead");
      // The patrol point is given back at once; the patrol loop ends on its next pass.
      if (guidPatrolPosition != null)
      {
         PatrolPointsHolder.Instance.ReleasePosition(guidPatrolPosition);
      }
   }

   private void OnBecameVisible()
   {
      // The stored handle keeps a second search coroutine from starting when the enemy becomes
      // visible again.
      if (this._isDead == false && findTargetsWithDelayCoroutine == null)
      {
         findTargetsWithDelayCoroutine = StartCoroutine(FindTargetsWithDelay(.2f));
      }
   }

   private void OnBecameInvisible()
   {
      if (this._isDead)
      {
         return;
      }
   }
}
