/*
 * Speed buff asset storing a speedIncrease value; InitializeBuff creates a TimedSpeedBuff for the
 * given object.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Speed Buff", menuName = "Buffs/SpeedBuff")]
public class ScriptableSpeedBuff : ScriptableBuff
{
    [SerializeField]
    private float speedIncrease;

    public float SpeedIncrease => speedIncrease;

    public override TimedBuff InitializeBuff(GameObject obj)
    {
        return new TimedSpeedBuff(this, obj);
    }
}
