/*
 * Immunity buff asset naming one damage type; InitializeBuff creates a TimedImmunityBuff for the
 * given object.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Immunity Buff", menuName = "Buffs/Immunity Buff")]
public class ScriptableImmunityBuff : ScriptableBuff
{
    [SerializeField]
    private Enum.DamageTypeEnum damageType;

    public Enum.DamageTypeEnum DamageType => damageType;

    public override TimedBuff InitializeBuff(GameObject obj)
    {
        return new TimedImmunityBuff(this, obj);
    }
}
