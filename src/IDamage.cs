using System.Collections.Generic;

/// <summary>
/// Anything that takes hits; buffs carried by the hit are handed over with it.
/// </summary>
public interface IDamage
{
    void Damage(float damage, Enum.DamageTypeEnum damageType, Enum.WeaponTypeEnum weaponType, List<TimedBuff> buffs = null);
}
