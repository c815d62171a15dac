/*
 * Buff asset holding a damage type and an integer amount; InitializeBuff pairs it with a target
 * object in a new TimedAttackModificatorBuff.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Attack Modificator Buff", menuName = "Buffs/Attack Modificator Buff")]
public class ScriptableAttackModificatorBuff : ScriptableBuff
{
    [SerializeField]
    private Enum.DamageTypeEnum damageType;

    [SerializeField]
    private int damage;

    public Enum.DamageTypeEnum DamageType => damageType;

    public int Damage => damage;

    public override TimedBuff InitializeBuff(GameObject obj)
    {
        return new TimedAttackModificatorBuff(this, obj);
    }
}
