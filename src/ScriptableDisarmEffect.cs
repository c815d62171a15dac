/*
 * Disarm buff asset with only base settings; InitializeBuff creates a TimedDisarmEffect for the
 * object.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Disarm Buff", menuName = "Buffs/Disarm Effect")]
public class ScriptableDisarmEffect : ScriptableBuff
{
    public override TimedBuff InitializeBuff(GameObject obj)
    {
        return new TimedDisarmEffect(this, obj);
    }
}
