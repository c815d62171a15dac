/*
 * Damages its target on each tick: ApplyEffect copies the tick rate, damage and damage type from
 * the buff asset, and ApplyTick then deals that damage to the player or to the enemy's IDamage.
 */
using UnityEngine;

public class TimedDamageOverTimeBuff : TimedBuff
{
    private readonly PlayerDamage playerDamage;
    int damage;
    Enum.DamageTypeEnum damageType;
    private readonly IDamage enemyDamage;

    public TimedDamageOverTimeBuff(ScriptableBuff buff, GameObject obj) : base(buff, obj)
    {
        if (obj.TryGetComponent(out IDamage enemyDamage))
        {
            this.enemyDamage = enemyDamage;
        }
        else
        {
            isPlayer = true;
            playerDamage = obj.GetComponent<PlayerInstance>().PlayerDamage;
        }
    }

    protected override void ApplyEffect()
    {
        var damageOverTimeBuff = (ScriptableDamageOverTimeBuff) Buff;
        // Overrides the inherited TickRate with the asset's value.
        TickRate = damageOverTimeBuff.TickRate;
        damage = damageOverTimeBuff.DamagePerSeconds;
        damageType = damageOverTimeBuff.DamageType;
    }

    protected override void ApplyTick()
    {
        if (isPlayer)
        {
            // Unlike the attack modifier, this damage is not multiplied by stacks.
            playerDamage.Damage(damage, damageType);
            return;
        }
        enemyDamage.Damage(damage, damageType, Enum.WeaponTypeEnum.Empty);
    }

    protected override void End()
    {
    }
}
