/*
 * Turns mouse input into weapon attacks for the player, using two weapon slots (primary and
 * secondary) that each hold a DoDamage component. Update gates each click on death, the attackable
 * stat, a cooldown and, for magic weapons, mana, then starts the matching animation and sets the
 * next allowed fire time. Attack deals the hit: it reads the active slot again, adds the damage
 * stat for the weapon's attack type, aims the attack point at the mouse and passes the result to
 * the slot's DoDamage. ChangeAttackType and the Update/Remove methods change the shared slot state
 * that all of these read.
 */
using Enum;
using JetBrains.Annotations;
using NewInventorySystem;
using System.Collections.Generic;
using UI;
using Events.Event;
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    [Header("Компоненты")]
    [SerializeField] private PlayerInstance playerInstance;
    [SerializeField] private PlayerStats _playerStats;
    [SerializeField] private SpriteRenderer _spriteRenderer;
    [SerializeField] private PlayerDamage playerDamage;
    [Header("Выбранное оружие")]
    [SerializeField] private DoDamage primaryDoDamage;
    [SerializeField] private DoDamage secondaryDoDamage;
    [SerializeField] private WeaponInventoryType currentWeaponType = WeaponInventoryType.Empty;
    [SerializeField] List<WeaponInventoryType> accessedAttackTypes = new();
    private float _nextFire;
    public Transform _attackPoint;
    [Header("Events")]
    [SerializeField] private VoidEvent onWeaponChangeEvent;
    
    public WeaponInventoryType CurrentWeaponType => currentWeaponType;
    public List<WeaponInventoryType> AccessedAttackTypes => accessedAttackTypes;
    private Vector2 mouseAttackPosition;
    private bool isDead;
    
    /// <summary>
    /// A non-null argument selects that slot directly, even if it is not in accessedAttackTypes.
    /// With null, the slot toggles between Primary and Secondary when the other one is accessible.
    /// From Empty, Secondary is preferred over Primary. If no case matches, the slot stays the
    /// same, but the change event is still raised.
    /// </summary>
    public void ChangeAttackType(WeaponInventoryType? selectedAttackType)
    {
        if (selectedAttackType != null)
        {
            currentWeaponType = selectedAttackType.Value;
            onWeaponChangeEvent.Raise();
            return;
        }

        if (accessedAttackTypes.Count == 0)
        {
            currentWeaponType = WeaponInventoryType.Empty;
            onWeaponChangeEvent.Raise();
            return;
        }

        switch (currentWeaponType)
        {
            case WeaponInventoryType.Primary when accessedAttackTypes.Contains(WeaponInventoryType.Secondary):
                currentWeaponType = WeaponInventoryType.Secondary;
                break;
            case WeaponInventoryType.Empty when accessedAttackTypes.Contains(WeaponInventoryType.Secondary):
                currentWeaponType = WeaponInventoryType.Secondary;
                break;
            case WeaponInventoryType.Empty when accessedAttackTypes.Contains(WeaponInventoryType.Primary):
                currentWeaponType = WeaponInventoryType.Primary;
                break;
            case WeaponInventoryType.Secondary when accessedAttackTypes.Contains(WeaponInventoryType.Primary):
                currentWeaponType = WeaponInventoryType.Primary;
                break;
        }

        onWeaponChangeEvent.Raise();
    }

    /// <summary>
    /// The checks run in order: death, the attackable stat, cooldown and empty slot; only then is
    /// the mouse read. Holding the button repeats the attack once per cooldown. Update only starts
    /// the animation and the cooldown; damage is dealt by Attack.
    /// </summary>
    private void Update()
    {
        if (playerDamage.IsDead) return;
        if (!playerInstance.PlayerStats.IsAttackable()) return;
        if (!(Time.time > _nextFire) || currentWeaponType == WeaponInventoryType.Empty) return;
        if (Input.GetMouseButton(0))
        {
            if (GetAttackTypeByCurrentWeapon() == AttackType.Magic)
            {
                var doDamage = currentWeaponType == WeaponInventoryType.Primary ? primaryDoDamage : secondaryDoDamage;
                // Mana is checked and spent only for magic weapons, and a failed check leaves the
                // cooldown and IsAttack untouched.
                if (playerInstance.Unit.CurrentMana < doDamage.ManaCast)
                    return;

                playerInstance.Unit.UseMana(doDamage.ManaCast);
            }

            // Animation speed is the inverse of the attack interval, so one animation fits one
            // cooldown. For example, an interval of 0.5 s gives animation speed 2.
            var animationSpeed = 1 / GetAttackSpeed();
            playerInstance.PlayerAnimator.SetAttackSpeed(animationSpeed);
            _nextFire = Time.time + GetAttackSpeed();
            playerInstance.PlayerMovement.IsAttack = true;
            AttackAnimation();
            return;
        }
        playerInstance.PlayerMovement.IsAttack = false;
    }

    /// <summary>
    /// Places the attack point 0.4 units from the player toward the target and rotates it to face
    /// the target. A target exactly on the player's position changes nothing.
    /// </summary>
    void LookAt(Vector2 target)
    {
        var relative = target - (Vector2)transform.position;
        var direction = (target - (Vector2)transform.position).normalized;
        if (relative.magnitude > 0)
        {
            relative.Normalize();
            relative *= 0.4f;
            _attackPoint.transform.localPosition = relative;

            direction.Normalize();
            // The sprite flips whenever the target is not to the right, including when it is
            // straight above or below.
            _spriteRenderer.flipX = !(direction.x > 0);
            
            var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            if (GetAttackTypeByCurrentWeapon() == AttackType.Bow || GetAttackTypeByCurrentWeapon() == AttackType.Magic)
            {
                // Ranged and magic shots get a random angle spread in whole degrees. For example,
                // walking with AccuracyPercent 0.3 gives round(10 × 0.7) = 7, so the offset falls
                // in −7..7. Accuracy 1 gives no spread.
                int range = Mathf.RoundToInt((playerInstance.PlayerMovement.IsWalking ? 
                    10 : 5) * (1-_playerStats.AccuracyPercent));
                int offset = Random.Range(-range, range + 1);
                angle += offset;
            }
            _attackPoint.transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }
    }

    public void Attack()
    {
        if (currentWeaponType == WeaponInventoryType.Empty) return;
        var doDamage = currentWeaponType == WeaponInventoryType.Primary ? primaryDoDamage : secondaryDoDamage;
        // A slot cleared since the swing started has nothing to hit with.
        if (doDamage == null) return;
        
        // Attack types other than Sword, Bow and Magic (such as Hand) play no sound and add no
        // damage bonus.
        float percentDamageStat=0;
        switch (GetAttackTypeByCurrentWeapon())
        {
            case AttackType.Sword:
                AudioManager.Instance.PlaySound2D(SoundTypeEnum.SwordAttack);
                percentDamageStat=_playerStats.MeleeDamage;
                break;
            case AttackType.Bow:
                AudioManager.Instance.PlaySound2D(SoundTypeEnum.BowAttack);
                percentDamageStat =_playerStats.RangeDamage;
                break;
            case AttackType.Magic:
                AudioManager.Instance.PlaySound2D(SoundTypeEnum.BowAttack);
                percentDamageStat = _playerStats.SpellDamage;
                break;
        }
        // LookAt has to run before Damage so that the attack point already faces the mouse when
        // the hit is dealt.
        mouseAttackPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        LookAt(mouseAttackPosition);
        
        // The percentage stat scales the base damage, for example BaseDamage 10 with MeleeDamage
        // 0.25 gives 12.5.
        doDamage.Damage(doDamage.BaseDamage*(1+percentDamageStat),_attackPoint,mouseAttackPosition);
    }

    /// <summary>
    /// Returns the cooldown in seconds between attacks, not a rate. An unassigned or destroyed slot
    /// counts as 1 s. For example, a weapon AttackSpeed of 1.2 with a stat of 0.2 gives 1.2 / 1.2 =
    /// 1 s.
    /// </summary>
    public float GetAttackSpeed()
    {
        float attackSpeed = currentWeaponType switch
        {
            WeaponInventoryType.Primary => primaryDoDamage ? primaryDoDamage.AttackSpeed : 1,
            WeaponInventoryType.Secondary => secondaryDoDamage ? secondaryDoDamage.AttackSpeed : 1,
            _ => 1
        };

        return attackSpeed / (1 + _playerStats.AttackSpeed);
    }

    /// <summary>
    /// Hand attacks match no case, so Update still sets the cooldown and IsAttack but no animation
    /// plays.
    /// </summary>
    private void AttackAnimation()
    {
        switch (GetAttackTypeByCurrentWeapon())
        {
            case AttackType.Sword:
                playerInstance.PlayerAnimator.AttackAnimation();
                break;
            case AttackType.Bow:
                playerInstance.PlayerAnimator.ShootAnimation();
                break;
            case AttackType.Magic:
                playerInstance.PlayerAnimator.CastSpellAnimation();
                break;
        }
    }

    /// <summary>
    /// An empty slot, or one whose DoDamage is missing, reports Hand. Update, LookAt, Attack and
    /// AttackAnimation all branch on this value.
    /// </summary>
    public AttackType GetAttackTypeByCurrentWeapon()
    {
        return currentWeaponType switch
        {
            WeaponInventoryType.Primary => primaryDoDamage ? primaryDoDamage.WeaponType : AttackType.Hand,
            WeaponInventoryType.Secondary => secondaryDoDamage ? secondaryDoDamage.WeaponType : AttackType.Hand,
            _ => AttackType.Hand
        };
    }

    /// <summary>
    /// Only Primary and Secondary are stored; any other slot type is ignored. currentWeaponType is
    /// not changed here.
    /// </summary>
    public void UpdateDoDamageByWeaponInventoryType(WeaponInventoryType weaponInventoryType,
        WeaponItem weaponItem)
    {
        switch (weaponInventoryType)
        {
            case WeaponInventoryType.Primary:
                primaryDoDamage = weaponItem.DoDamage;
                break;
            case WeaponInventoryType.Secondary:
                secondaryDoDamage = weaponItem.DoDamage;
                break;
        }
    }
    
    /// <summary>
    /// Clearing a slot leaves currentWeaponType pointing at it, so GetAttackTypeByCurrentWeapon
    /// then reports Hand and Attack returns early.
    /// </summary>
    public void RemoveDoDamageByWeaponInventoryType(WeaponInventoryType weaponInventoryType)
    {
        switch (weaponInventoryType)
        {
            case WeaponInventoryType.Primary:
                primaryDoDamage = null;
                break;
            case WeaponInventoryType.Secondary:
                secondaryDoDamage = null;
                break;
        }
    }
}
