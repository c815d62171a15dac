/*
 * Stuns the player only: ApplyEffect adds a fresh GUID to PlayerStats.StunDebuff and starts the
 * stun animation, and End removes that GUID. Each stun has its own entry, so overlapping stuns end
 * independently, and objects with IDamage are never stunned.
 */
using System;
using UnityEngine;

public class TimedStunBuff : TimedBuff
{
    private readonly PlayerInstance _playerInstance;
    private string guid;
    
    public TimedStunBuff(ScriptableBuff buff, GameObject obj) : base(buff, obj)
    {
        if (!obj.TryGetComponent(out IDamage _))
        {
            isPlayer = true;
            _playerInstance = obj.GetComponent<PlayerInstance>();
        }
    }

    protected override void ApplyEffect()
    {
        // A new GUID per application keys this stun's entry in the shared list.
        guid = Guid.NewGuid().ToString();
        if (isPlayer)
        {
            _playerInstance.PlayerStats.StunDebuff.Add(guid);
            _playerInstance.PlayerAnimator.StunAnimation(true);
        }
    }

    protected override void ApplyTick()
    {
    }

    protected override void End()
    {
        if (isPlayer)
        {
            _playerInstance.PlayerStats.StunDebuff.Remove(guid);
            // The animation stays on while another stun entry is still in the list.
            _playerInstance.PlayerAnimator.StunAnimation(_playerInstance.PlayerStats.StunDebuff.Count > 0);
        }
    }
}
