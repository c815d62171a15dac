/*
 * Grants the player immunity to the buff's damage type. ApplyEffect registers it with PlayerDamage
 * under a fresh GUID, and End declines it with the same type and GUID. Objects with IDamage are
 * left unaffected.
 */
using System;
using UnityEngine;

public class TimedImmunityBuff : TimedBuff
{
    private readonly PlayerDamage playerDamage;
    private string guid = "";

    public TimedImmunityBuff(ScriptableBuff buff, GameObject obj) : base(buff, obj)
    {
        if (!obj.TryGetComponent(out IDamage _))
        {
            isPlayer = true;
            playerDamage = obj.GetComponent<PlayerInstance>().PlayerDamage;
        }
    }

    protected override void ApplyEffect()
    {
        var immunityBuff = (ScriptableImmunityBuff) Buff;
        guid = Guid.NewGuid().ToString();
        if (isPlayer)
        {
            playerDamage.ApplyImmunity(immunityBuff.DamageType, guid);
        }
    }

    protected override void ApplyTick()
    {
     
    }

    protected override void End()
    {
        var immunityBuff = (ScriptableImmunityBuff) Buff;
        if (isPlayer)
        {
            playerDamage.DeclineImmunity(immunityBuff.DamageType, guid);
        }
    }
}
