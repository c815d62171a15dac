/*
 * Damage-over-time buff asset storing an integer per-second damage and a damage type;
 * InitializeBuff creates a TimedDamageOverTimeBuff for the given object.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Damage Over Time Buff", menuName = "Buffs/DamageOverTime")]
public class ScriptableDamageOverTimeBuff : ScriptableBuff
{
    [SerializeField]
    private int damagePerSeconds;

    [SerializeField]
    private Enum.DamageTypeEnum damageType;

    public int DamagePerSeconds => damagePerSeconds;

    public Enum.DamageTypeEnum DamageType => damageType;

    public override TimedBuff InitializeBuff(GameObject obj)
    {
        return new TimedDamageOverTimeBuff(this, obj);
    }
}
