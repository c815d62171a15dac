/*
 * Buff asset with no fields of its own; InitializeBuff creates a TimedEmptyBuff for the object.
 */
using Enum;
using UnityEngine;

[CreateAssetMenu(fileName = "New Empty Buff", menuName = "Buffs/Empty Buff")]
public class ScriptableEmptyBuff : ScriptableBuff
{
    public override TimedBuff InitializeBuff(GameObject obj)
    {
        return new TimedEmptyBuff(this, obj);
    }
}
