/*
 * Deals a buff-defined hit to its target in ApplyEffect, scaled by the effect's stack count; its
 * tick and end hooks do nothing.
 */
using UnityEngine;

public class TimedAttackModificatorBuff : TimedBuff
{
    private readonly PlayerDamage playerDamage;
    private readonly IDamage enemyDamage;
    private ScriptableAttackModificatorBuff attackModificatorBuff;
    

    public TimedAttackModificatorBuff(ScriptableBuff buff, GameObject obj) : base(buff, obj)
    {
        // Objects with an IDamage component count as enemies; all others are treated as the player
        // and must carry a PlayerInstance.
        if (obj.TryGetComponent(out IDamage enemyDamage))
        {
            this.enemyDamage = enemyDamage;
        }
        else
        {
            isPlayer = true;
            playerDamage = obj.GetComponent<PlayerInstance>().PlayerDamage;
        }
        attackModificatorBuff = (ScriptableAttackModificatorBuff) buff;
    }

    protected override void ApplyEffect()
    {
        if (isPlayer)
        {
            // Damage times stacks, e.g. 5 with 3 stacks deals 15.
            playerDamage.Damage(attackModificatorBuff.Damage * EffectStacks, attackModificatorBuff.DamageType);
            return;
        }
        enemyDamage.Damage(attackModificatorBuff.Damage * EffectStacks, attackModificatorBuff.DamageType,
            Enum.WeaponTypeEnum.Empty);
    }

    protected override void ApplyTick()
    {
    }

    protected override void End()
    {
    }
}
