/*
 * Applies incoming damage and healing to the player. Damage arrives through the public Damage
 * method or from enemy projectiles hitting the trigger collider. Each hit passes the death and
 * immunity checks, attaches any buffs, is reduced by armor or magic resistance, shows a popup with
 * shake and sound, and is then handed to the unit. When the unit reports a kill, a one-time death
 * sequence raises an event, moves the object to the dead layer, and loads another scene after two
 * seconds. Respawn undoes the dead state.
 */
using Enum;
using JetBrains.Annotations;
using System.Collections;
using System.Collections.Generic;
using Events.Event;
using UnityEngine;

public class PlayerDamage : MonoBehaviour
{
    [SerializeField] private PlayerStats playerStats;
    [SerializeField] private PlayerUnit unit;
    [SerializeField] private BuffableEntity buffableEntity;
    [SerializeField] private PlayerAnimator animator;
    [SerializeField] private SoundTypeEnum hurtSound;
    /// <summary>
    /// Maps each damage type to a list of ids of active immunity sources. An entry with key All
    /// blocks every damage type.
    /// </summary>
    private Dictionary<DamageTypeEnum, List<string>> immunities = new();
    private bool isDead;
    public bool IsDead => isDead;
    [Header("Events")]
    [SerializeField] private VoidEvent onDeadEvent;

    public void Damage(float damage, DamageTypeEnum damageType, [CanBeNull] List<TimedBuff> buffs = null)
    {
        if (isDead) return;
        // An immune hit is dropped before its buffs are added, so immunity also blocks debuffs.
        if(IsImmunityExist(damageType)) return;
        if (buffs != null)
        {
            foreach (var buff in buffs)
            {
                buffableEntity.AddBuff(buff);
            }
        }
        var finalDamage = DamageCalculator(damage, damageType);
        
        // The popup shows the damage after armor or resistance has been applied.
        DamagePopup.DamagePopupManager.Instance.GetPopup()
            .Setup(finalDamage, DamageColorEnum.Damage, transform.position);
        CameraShake.Instance.Shake(ShakeType.ShortLight);
        AudioManager.Instance.PlaySound2D(hurtSound);

        if (unit.TakeDamage(finalDamage))
            DeadPlayer();
    }

    /// <summary>
    /// Works even while dead, and the popup shows the requested amount.
    /// </summary>
    public void Heal(int health)
    {
        DamagePopup.DamagePopupManager.Instance.GetPopup()
            .Setup(health, DamageColorEnum.Heal, transform.position);
        unit.Heal(health);
    }

    IEnumerator PlayerDead()
    {
        yield return new WaitForSeconds(2);
        SceneTransition.Instance.SwitchToScene("HouseInterior");
    }

    /// <summary>
    /// The isDead guard stops a second lethal hit from repeating the death steps or starting a
    /// second scene switch.
    /// </summary>
    private void DeadPlayer()
    {
        if (isDead) return;
        isDead = true;
        onDeadEvent.Raise();
        gameObject.layer = LayerMask.NameToLayer("PlayerDead");
        PlayerInstance.Instance.PlayerAnimator.DeadAnimation();
        AudioManager.Instance.PlaySound2D(SoundTypeEnum.PlayerDead);
        PlayerInstance.Instance.JourneyType = GameSettings.Instance.IsTutorial()
            ? JourneyType.Tutorial
            : JourneyType.Regular;
        StartCoroutine(PlayerDead());
    }

    public void Respawn()
    {
        isDead = false;
        gameObject.layer = LayerMask.NameToLayer("Player");
        unit.Respawn();
    }

    /// <summary>
    /// The same id can be added twice, and then it needs two declines to clear.
    /// </summary>
    public void ApplyImmunity(DamageTypeEnum damageType, string guid)
    {
        if (immunities.ContainsKey(damageType))
            immunities[damageType].Add(guid);
        else
            immunities.Add(damageType, new List<string>(){guid});
    }
     
    /// <summary>
    /// List.Remove drops a single occurrence of the id, and the empty list stays in the dictionary.
    /// </summary>
    public void DeclineImmunity(DamageTypeEnum damageType, string guid)
    {
        if (immunities.ContainsKey(damageType))
            immunities[damageType].Remove(guid);
    }
    
    private bool IsImmunityExist(DamageTypeEnum damageType)
    {
        // Counts are checked because declined immunities leave empty lists behind, not missing
        // keys.
        if (immunities.ContainsKey(DamageTypeEnum.All) && immunities[DamageTypeEnum.All].Count > 0)
            return true;
        if (immunities.ContainsKey(damageType) && immunities[damageType].Count > 0)
            return true;
        return false;
    }

    private float DamageCalculator(float damage, DamageTypeEnum damageType)
    {
        switch (damageType)
        {
            case DamageTypeEnum.Physical:
                return DamageByPhysical(damage);
            case DamageTypeEnum.Magical:
                return DamageByMagical(damage);
            default:
                return damage;
        }
    }

    private float DamageByPhysical(float damage)
    {
        int armor = playerStats.TotalArmor;
        // Armor reduction follows k = 1 − 0.06a / (1 + 0.06|a|). For example, armor 10 gives k = 1
        // − 0.6 / 1.6 = 0.625, so 40 damage becomes 25. Negative armor makes k greater than 1,
        // which increases the damage.
        float k = (float)(1 - 0.06 * armor / (1 + 0.06 * Mathf.Abs(armor)));
        return Mathf.Round(damage * k);
    }

    private float DamageByMagical(float damage)
    {
        float mr = playerStats.TotalMagicResistance;
        // The result equals damage × (1 − mr) × Π(1 − decrease) × Π(1 + increase). For example, mr
        // 0.3 with one decrease of 0.5 keeps 35%, so 100 damage becomes 35.
        float kmr = 1 - mr;
        foreach (var mrd in playerStats.PercentageMagicResistanceDecrease)
            kmr *= (1 - mrd);
        foreach (var mrd in playerStats.PercentageMagicResistanceIncrease)
            kmr *= (1 + mrd);
        kmr = 1 - kmr;
        return Mathf.Round(damage - damage * kmr);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.TryGetComponent<ProjectileEnemy>(out var projectile))
        {
            // A projectile carrying a debuff counts as magical damage, and one without counts as
            // physical. The projectile is destroyed even when the hit was ignored because of death
            // or immunity.
            if (projectile.deBuff != null)
                Damage(projectile.damage, DamageTypeEnum.Magical, 
                    new List<TimedBuff>{projectile.deBuff.InitializeBuff(gameObject)});
            else
                Damage(projectile.damage, DamageTypeEnum.Physical);

            projectile.DestroyProjectile();
        }
    }
}
