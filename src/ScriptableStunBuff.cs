/*
 * Stun buff asset with only base settings; InitializeBuff creates a TimedStunBuff for the object.
 */
using Enum;
using UnityEngine;

[CreateAssetMenu(fileName = "New Stun Buff", menuName = "Buffs/Stun Buff")]
public class ScriptableStunBuff : ScriptableBuff
{
    public override TimedBuff InitializeBuff(GameObject obj)
    {
        return new TimedStunBuff(this, obj);
    }
}
