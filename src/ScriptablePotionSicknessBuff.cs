/*
 * Potion sickness buff asset with only base settings; InitializeBuff creates a
 * TimedPotionSicknessBuff for the object.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Potion Sickness Buff", menuName = "Buffs/PotionSickness")]
public class ScriptablePotionSicknessBuff : ScriptableBuff
{
    public override TimedBuff InitializeBuff(GameObject obj)
    {
        return new TimedPotionSicknessBuff(this, obj);
    }
}
