/*
 * Disarms the player only: ApplyEffect adds a new GUID to PlayerStats.DisarmDebuff and End removes
 * that same GUID, so overlapping disarms each clear only their own entry. Objects with IDamage are
 * left untouched.
 */
using System;
using UnityEngine;

public class TimedDisarmEffect : TimedBuff
{
    private readonly PlayerStats playerStats;
    private string guid;

    public TimedDisarmEffect(ScriptableBuff buff, GameObject obj) : base(buff, obj)
    {
        if (!obj.TryGetComponent(out IDamage _))
        {
            isPlayer = true;
            playerStats = obj.GetComponent<PlayerStats>();
        }
    }

    protected override void ApplyEffect()
    {
        guid = Guid.NewGuid().ToString();
        if (isPlayer)
        {
            playerStats.DisarmDebuff.Add(guid);
        }
    }

    protected override void ApplyTick()
    {
      
    }

    protected override void End()
    {
        if (isPlayer)
        {
            playerStats.DisarmDebuff.Remove(guid);
        }
    }
}
