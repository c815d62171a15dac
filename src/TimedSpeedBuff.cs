/*
 * Adds a speed increase from the buff asset to any object implementing Buffs.ISpeedBuff and
 * removes it in End. The GUID is made once in the constructor, so every add and delete uses the
 * same key, and without ISpeedBuff both calls are skipped.
 */
using System;
using UnityEngine;

public class TimedSpeedBuff : TimedBuff
{
    private readonly PlayerStats _playerStats;
    private readonly Buffs.ISpeedBuff speedBuffEntity;
    private string guid;
    
    public TimedSpeedBuff(ScriptableBuff buff, GameObject obj) : base(buff, obj)
    {
        guid = Guid.NewGuid().ToString();
        if (obj.TryGetComponent(out Buffs.ISpeedBuff _speedBuffEntity))
        {
            speedBuffEntity = _speedBuffEntity;
        }
    }

    protected override void ApplyEffect()
    {
        var speedBuff = (ScriptableSpeedBuff) Buff;
        speedBuffEntity?.AddSpeedBuff(guid, speedBuff.SpeedIncrease);
    }

    protected override void ApplyTick()
    {
    }

    protected override void End()
    {
        speedBuffEntity?.DeleteSpeedBuff(guid);
    }
}
