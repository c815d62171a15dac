/*
 * Deals a percentage of the player's health as damage on every tick. The percent and the health
 * base come from the buff asset cached in ApplyEffect, and enemies with IDamage are skipped.
 */
using UnityEngine;

public class TimedPercentageDamageBuff : TimedBuff
{
    private readonly PlayerInstance playerInstance;
    private ScriptablePercentageDamageBuff percentageDamage;
    
    public TimedPercentageDamageBuff(ScriptableBuff buff, GameObject obj) : base(buff, obj)
    {
        if (!obj.TryGetComponent(out IDamage _))
        {
            isPlayer = true;
            playerInstance = obj.GetComponent<PlayerInstance>();
        }
    }

    protected override void ApplyEffect()
    {
        percentageDamage = (ScriptablePercentageDamageBuff) Buff;
    }

    protected override void ApplyTick()
    {
        if (!isPlayer)
        {
            return;
        }
        // With IsMaxHealth true the base is total health, otherwise current HP; e.g. 200 × 0.05
        // rounds to 10.
        var damage = percentageDamage.IsMaxHealth
            ? Mathf.Round(playerInstance.PlayerStats.TotalHealth * percentageDamage.PercentDamage)
            : Mathf.Round(playerInstance.Unit.CurrentHp * percentageDamage.PercentDamage);
        // The damage type is always Magical; Mathf.Round sends halves to the even number, so 2.5
        // becomes 2 and 3.5 becomes 4.
        playerInstance.PlayerDamage.Damage(damage, Enum.DamageTypeEnum.Magical);

    }

    protected override void End()
    {
    }
}
