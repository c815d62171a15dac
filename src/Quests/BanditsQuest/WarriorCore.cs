/*
 * AI for a squad fighter on a 2D NavMesh. While its warrior state is on, a coroutine runs every
 * 0.2 s and looks for colliders on targetMask within viewRadius. It picks the nearest one with no
 * obstacle in between. It then starts an attack when the target is in range and off cooldown,
 * chases it otherwise, or, when nothing is seen, walks to a random point near its squad leader.
 * The loop only triggers the attack animation; Attack applies damage toward the position cached at
 * that moment. Damage, Respawn and the speed-buff methods change the health, liveness and agent
 * speed that the loop reads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Buffs;
using DamagePopup;
using Element;
using Enum;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace Quests.BanditsQuest
{
    public class WarriorCore : MonoBehaviour, IDamage, Buffs.ISpeedBuff
    {
        private static readonly int IsWalk = Animator.StringToHash("Walk");
        private static readonly int IsAttack = Animator.StringToHash("Attack");
        private static readonly int Dead = Animator.StringToHash("Dead");

        /// <summary>
        /// Swaps the facing rule: when false the sprite is flipped while facing right, when true
        /// while facing left.
        /// </summary>
        [SerializeField] private bool isInverse;

        [Header("Компоненты")]
        [SerializeField] private NavMeshAgent navMeshAgent;

        [SerializeField] private Animator animator;
        [SerializeField] private SpriteRenderer spriteRenderer;
        [SerializeField] private Unit unit;
        [SerializeField] private Collider2D collider2D;
        [SerializeField] private NavMeshObstacle navMeshObstacle;
        [SerializeField] private HealthBar healthBar;

        [Header("Состояние поиск")]
        [SerializeField] private bool isWarrior;
        [SerializeField] private float viewRadius;
        [SerializeField] private LayerMask targetMask;
        [SerializeField] private LayerMask obstacleMask;

        [Header("Настройка передвижения")]
        [SerializeField] protected float speed;

        [Header("Настройка атаки")]
        [SerializeField] private bool isMeleeAttack;
        [SerializeField] private DoDamage contextDoDamage;
        [SerializeField] private float distanceAttack;
        [SerializeField] private float distanceAbility;
        [SerializeField] private float fireRate;
        [SerializeField] private Transform attackPoint;
        [SerializeField] private float damage;
        /// <summary>
        /// Distance from the body at which LookAt places attackPoint, in local units along the aim
        /// direction.
        /// </summary>
        [SerializeField] private float aimPercent = .4f;

        private float _nextFire;

        [Header("Следование")]
        [SerializeField] private Transform squadLeader;
        /// <summary>
        /// Largest allowed distance between the follow point and the leader, and also the radius at
        /// which new follow points are placed.
        /// </summary>
        [SerializeField] public float radiusFromLeader;

        /// <summary>
        /// Current follow point. It starts at Vector2.zero and is replaced whenever the leader ends
        /// up more than radiusFromLeader away from it.
        /// </summary>
        private Vector2 positionNearLeader;

        [Header("Звуки")]
        [SerializeField] private SoundTypeEnum deadSoundType;
        [SerializeField] private SoundTypeEnum attackSoundType;

        [Header("Другое")]
        [SerializeField] private VillagerType villagerType;

        // Private.
        private Vector2 _directionToMove;
        private bool _enemyInSightRange, _enemyInAttackRange;
        private Transform _target;
        /// <summary>
        /// Target position captured when an attack starts; Attack consumes it and sets it back to
        /// null.
        /// </summary>
        protected Vector2? _cachedTarget;
        
        /// <summary>
        /// Gates only leader following; chasing and attacking ignore it.
        /// </summary>
        public bool CanMove { get; private set; } = true;
        public VillagerType VillagerType => villagerType;
        public Transform SquadLeader => squadLeader;
        public bool IsDead => isDead;

        /// <summary>
        /// Speed increase per buff id, as a fraction of base speed; adding an existing id replaces
        /// its value.
        /// </summary>
        private readonly Dictionary<string, float> speedBuffs = new Dictionary<string, float>();

        private Coroutine npcWorkUpdateCoroutine;
        
        private bool isDead = false;

        #region INIT

        private void Awake()
        {
            // Stops the agent from rotating the transform or aligning it to the 3D up axis, which
            // a sprite on the XY plane needs.
            if (navMeshAgent != null)
            {
                navMeshAgent.updateRotation = false;
                navMeshAgent.updateUpAxis = false;
            }
        }

        private void Start()
        {
            // The bar starts hidden and is shown only for an active warrior; it is initialised
            // from unit.HealthPoint either way.
            healthBar.Hide();
            
            if (isWarrior)
            {
                healthBar.Active();
                npcWorkUpdateCoroutine = StartCoroutine(NpcWorkUpdate());
            }
            healthBar.Init(unit.HealthPoint);
        }

        /// <summary>
        /// Turning the state off hides the bar, zeroes the walk animation and stops the stored
        /// coroutine, but only if a coroutine was ever started. The cleared isWarrior flag also
        /// ends the loop at its next check.
        /// </summary>
        public void SetWarriorState(bool isActive)
        {
            this.isWarrior = isActive;
            
            if (isActive)
            {
                healthBar.Active();
                npcWorkUpdateCoroutine = StartCoroutine(NpcWorkUpdate());
            }
            else
            {
                if (npcWorkUpdateCoroutine is not null)
                {
                    healthBar.Hide();
                    animator.SetFloat(IsWalk, 0);
                    StopCoroutine(npcWorkUpdateCoroutine);
                }
            }
        }
        #endregion

        #region Damage&Respawn
        public void Damage(float damage, DamageTypeEnum damageType, WeaponTypeEnum weaponType,
            List<TimedBuff> buffs = null)
        {
            if (isDead)
            {
                return;
            }

            // The popup shows the raw damage value and appears before health changes, including on
            // the killing hit.
            DamagePopupManager.Instance?.GetPopup().Setup(damage, DamageColorEnum.Damage, transform.position);
            // A true result is taken as death, and later hits are then ignored by the isDead check
            // above.
            if (unit.Damage(damage))
            {
                isDead = true;
                AudioManager.Instance?.PlaySound3D(deadSoundType, transform.position);

                animator.SetBool(Dead, true);
                collider2D.enabled = false;
                // Stops the AI loop and hides the health bar before the agent is disabled.
                SetWarriorState(false);

                if (navMeshAgent != null)
                {
                    navMeshAgent.isStopped = true;
                    navMeshAgent.enabled = false;
                }

                if (navMeshObstacle != null)
                {
                    navMeshObstacle.enabled = false;
                }

                gameObject.layer = LayerMask.NameToLayer("PlayerDead");
            }

            healthBar.ChangeBar(unit.CurrentHealthPoint);
        }

        /// <summary>
        /// Restores a dead warrior. SetWarriorState(true) restarts the loop at once. Its first pass
        /// finds isDead still true and waits a frame, and by then the agent, health and isDead
        /// below have been restored.
        /// </summary>
        public void Respawn()
        {
            animator.SetBool(Dead, false);
            collider2D.enabled = true;
            SetWarriorState(true);

            if (navMeshObstacle != null)
            {
                navMeshObstacle.enabled = true;
            }

            if (navMeshAgent != null)
            {
                navMeshAgent.enabled = true;
                navMeshAgent.isStopped = false;
            }

            gameObject.layer = LayerMask.NameToLayer("Player");
            unit.Restore();
            healthBar.ChangeBar(unit.CurrentHealthPoint);
            isDead = false;
            CanMove = true;
        }

        #endregion

        #region Setting Leader
        /// <summary>
        /// Makes the player's transform the leader that FollowLeader and Warp use.
        /// </summary>
        public void SetPlayerAsLeader()
        {
            squadLeader = PlayerInstance.Instance.transform;
        }
        public void UnsetPlayerAsLeader()
        {
            squadLeader = null;
        }

        /// <summary>
        /// Also listed in the inspector's context menu. It drops the current target and teleports
        /// the warrior next to its leader, and does nothing without a leader.
        /// </summary>
        [ContextMenu("StayWithLeader")]
        public void StayWithLeader()
        {
            if (squadLeader == null)
            {
                return;
            }

            _target = null;
            StartCoroutine(Warp());
        }

        /// <summary>
        /// Deactivates the whole object when the event's villager type equals this warrior's.
        /// </summary>
        public void HideByEvent(VillagerTypeEntity villagerTypeEntity)
        {
            if (villagerTypeEntity.VillagerType == villagerType)
            {
                gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Every 0.2 s picks a point within 1 unit of the leader and retries until
        /// NavMeshAgent.Warp accepts it, with no limit on attempts.
        /// </summary>
        private IEnumerator Warp()
        {
            do
            {
                yield return new WaitForSeconds(0.2f);
                positionNearLeader = GetRandomPointInCircle(1f);
            } while (!navMeshAgent.Warp(positionNearLeader));
        }

        #endregion

        #region Работа НПС

        /// <summary>
        /// Main AI loop; it exits once isWarrior is false, checked at the top of each pass.
        /// </summary>
        private IEnumerator NpcWorkUpdate()
        {
            while (isWarrior)
            {
                // Off the NavMesh or dead, the pass waits a frame and starts over.
                if (!navMeshAgent.isOnNavMesh || isDead)
                {
                    yield return null;
                    continue;
                }
                
                // OverlapCircle returns a Collider2D, which converts to true when one is found;
                // sight uses viewRadius and attack range uses distanceAttack.
                _enemyInSightRange = Physics2D.OverlapCircle(transform.position, viewRadius, targetMask);
                _enemyInAttackRange = Physics2D.OverlapCircle(transform.position, distanceAttack, targetMask);

                if (_enemyInSightRange)
                {
                    // May leave _target null when every collider in sight is blocked by an
                    // obstacle.
                    GetClosesEnemy();

                    if (_enemyInAttackRange)
                    {
                        if (_target != null)
                        {
                            // The attack-range overlap may have found a different collider, so the
                            // chosen target's own distance decides between attacking and chasing.
                            if (Vector2.Distance(transform.position, _target.position) <= distanceAttack)
                            {
                                // Cooldown check: with fireRate 1.5, an attack at Time.time 10
                                // allows the next one after 11.5. When the target is in range but
                                // the cooldown is running, the warrior neither moves nor attacks
                                // this pass.
                                if (Time.time > _nextFire)
                                {
                                    _cachedTarget = _target.position;
                                    // Setting the destination to its own position halts the agent
                                    // before the animation plays.
                                    navMeshAgent.SetDestination(transform.position);
                                    animator.SetFloat(IsWalk, 0);
                                    _nextFire = Time.time + fireRate;
                                    animator.SetTrigger(IsAttack);
                                    // After one frame the pass goes on to the follow check, which
                                    // is skipped because a target is seen, then waits the usual
                                    // 0.2 s.
                                    yield return null;
                                }
                            }
                            else
                            {
                                ChaseEnemy(_target.position);
                            }
                        }
                    }
                    else if (_target != null)
                    {
                        ChaseEnemy(_target.position);
                    }
                }

                // Only with no visible enemy, so the leader-following destination never overrides a
                // chase or a halt set in the same pass.
                if (CanMove && (!_enemyInSightRange || _target == null))
                {
                    navMeshAgent.isStopped = false;
                    FollowLeader();
                }

                yield return new WaitForSeconds(0.2f);
            }
        }

        public void SetCanMove(bool value) => CanMove = value;

        #endregion
        
        #region Speed buffs

        /// <summary>
        /// Recomputes agent speed at once; with speed 3 and buffs 0.2 and 0.3 the agent moves at 3
        /// × 1.5 = 4.5.
        /// </summary>
        public void AddSpeedBuff(string guid, float speedIncrease)
        {
            speedBuffs[guid] = speedIncrease;
            navMeshAgent.speed = CurrentMoveSpeed();
        }
        public void DeleteSpeedBuff(string guid)
        {
            if (speedBuffs.ContainsKey(guid))
            {
                speedBuffs.Remove(guid);
            }
            navMeshAgent.speed = CurrentMoveSpeed();
        }
        /// <summary>
        /// Buffs add together before scaling; a total of -1 gives speed 0.
        /// </summary>
        private float CurrentMoveSpeed() => speed * (1 + speedBuffs.Values.Sum());

        #endregion

        #region Ивент преследования

        /// <summary>
        /// When the follow point has drifted more than radiusFromLeader from the leader, a new one
        /// is picked and the warrior waits for the next pass. Otherwise it stops within 0.2 units
        /// of the point, or walks to it.
        /// </summary>
        private void FollowLeader()
        {
            if (squadLeader == null)
            {
                return;
            }
            
            if (Vector2.Distance(positionNearLeader, squadLeader.position) > radiusFromLeader)
            {
                // Called without a radius, so the new point lies exactly radiusFromLeader from the
                // leader.
                positionNearLeader = GetRandomPointInCircle();
                return;
            }

            if (Vector2.Distance(positionNearLeader, transform.position) <= .2f)
            {
                navMeshAgent.SetDestination(transform.position);
                animator.SetFloat(IsWalk, 0);
            }
            else
            {
                ChaseEnemy(positionNearLeader);
            }
        }

        private Vector2 GetRandomPointInCircle(float? customDistance = null)
        {
            float angle = Random.value * Mathf.PI * 2;
            // Multiplying by a null float? yields null, which falls back to radiusFromLeader
            // below. With a value, the square root spreads points evenly over the disc; for
            // example, Random.value 0.25 gives half of customDistance.
            float? distancePercent = Mathf.Sqrt(Random.value) * customDistance;
            float distance = distancePercent ?? radiusFromLeader;

            float xPos = squadLeader.position.x + distance * Mathf.Cos(angle);
            float yPos = squadLeader.position.y + distance * Mathf.Sin(angle);
            return new Vector2(xPos, yPos);
        }

        #endregion

        #region Ивент атаки

        /// <summary>
        /// Sets _target to the nearest collider in view whose straight line from this warrior
        /// crosses nothing on obstacleMask, or to null when none qualify.
        /// </summary>
        private void GetClosesEnemy()
        {
            // Находим все объекты в радиусе
            Collider2D[] allObjectInRadius = Physics2D.OverlapCircleAll(transform.position, viewRadius, targetMask);
            List<Transform> availableEnemy = new List<Transform>();

            // Проверяем, чтобы объект был виден и добавляем в массив
            foreach (Collider2D target in allObjectInRadius)
            {
                Transform targetTransform = target.transform;
                Vector3 dirToTarget = (targetTransform.position - transform.position).normalized;

                if (Vector3.Angle(transform.forward, dirToTarget) < 180f)
                {
                    float distToTarget = Vector3.Distance(transform.position, targetTransform.position);
                    if (!Physics2D.Raycast(transform.position, dirToTarget, distToTarget, obstacleMask))
                    {
                        availableEnemy.Add(targetTransform.transform);
                    }
                }
            }

            // если в массиве есть значения, то сортиуем по приоритету, иначе обнуляем
            var min = availableEnemy.OrderBy(item => Vector3.Distance(transform.position, item.position));
            _target = min.Count() > 0 ? min.First().transform : null;
        }

        /// <summary>
        /// Shared by chasing and leader following. It faces the sprite by the horizontal direction
        /// and walks the agent to the point when it is on the NavMesh; otherwise it only sets the
        /// idle animation.
        /// </summary>
        private void ChaseEnemy(Vector3 target)
        {
            _directionToMove = (target - transform.position).normalized;
            spriteRenderer.flipX = isInverse ? _directionToMove.x < 0 : _directionToMove.x > 0;

            if (navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.SetDestination(target);
                animator.SetFloat(IsWalk, 1);
            }
            else
            {
                animator.SetFloat(IsWalk, 0);
            }
        }

        /// <summary>
        /// Public entry for the damage step of an attack: it plays the sound, aims via LookAt,
        /// deals damage from attackPoint and clears the cached aim point.
        /// </summary>
        public void Attack()
        {
            AudioManager.Instance?.PlaySound3D(attackSoundType, transform.position);

            LookAt();
            // Damage goes to the aim point stored when the attack started.
            contextDoDamage.Damage(damage, attackPoint.transform, _cachedTarget ?? Vector2.zero);

            _cachedTarget = null;
        }

        /// <summary>
        /// Places attackPoint aimPercent units toward the cached point and rotates it to face that
        /// point. For example, a target offset of (3, 4) with aimPercent 0.4 gives localPosition
        /// (0.24, 0.32) and a z rotation of about 53.13 degrees.
        /// </summary>
        private void LookAt()
        {
            if (_cachedTarget is null)
            {
                return;
            }

            Vector2 posDelta = _cachedTarget.Value - (Vector2)transform.position;
            Vector2 dirAim = (_cachedTarget.Value - (Vector2)transform.position).normalized;

            // A zero offset has no direction to normalize, so the attack point is left as it was.
            if (posDelta.magnitude > 0)
            {
                posDelta.Normalize();

                posDelta *= aimPercent;
                attackPoint.transform.localPosition = posDelta;
                dirAim.Normalize();
                spriteRenderer.flipX = isInverse ? posDelta.x < 0 : posDelta.x > 0;

                float rot_z = Mathf.Atan2(dirAim.y, dirAim.x) * Mathf.Rad2Deg;
                attackPoint.transform.rotation = Quaternion.Euler(0f, 0f, rot_z);
            }
        }

        #endregion

        #region Дебаг для визуализации

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, viewRadius);
        }

        #endregion

        /// <summary>
        /// An enemy projectile that hits applies its damage and type, passes its debuff as a
        /// one-item list when it has one, and is then destroyed.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D col)
        {
            ProjectileEnemy enemyProjectile;
            if (col.gameObject.TryGetComponent(out enemyProjectile))
            {
                Damage(enemyProjectile.damage, enemyProjectile.damageType, WeaponTypeEnum.Empty,
                    enemyProjectile.deBuff == null
                        ? null
                        : new List<TimedBuff>()
                        {
                            enemyProjectile.deBuff.InitializeBuff(gameObject)
                        });
                enemyProjectile.DestroyProjectile();
            }
        }
    }
}
