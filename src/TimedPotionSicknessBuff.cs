/*
 * Blocks the player's healing for the buff's lifetime by clearing IsHeal in ApplyEffect and on
 * every Tick, then setting it back to true in End.
 */
using UnityEngine;

public class TimedPotionSicknessBuff : TimedBuff
{
    private readonly PlayerInstance playerInstance;

    public TimedPotionSicknessBuff(ScriptableBuff buff, GameObject obj) : base(buff, obj)
    {
        if (!obj.TryGetComponent(out IDamage _))
        {
            isPlayer = true;
            playerInstance = obj.GetComponent<PlayerInstance>();
        }
    }

    protected override void ApplyEffect()
    {
        if (isPlayer)
        {
            playerInstance.IsHeal = false;
        }
    }


    public override void Tick(float delta)
    {
        if (isPlayer)
        {
            // Re-clearing on every Tick undoes any other code that set IsHeal in the meantime; for
            // non-players even base.Tick is skipped.
            playerInstance.IsHeal = false;
            base.Tick(delta);
        }
    }


    protected override void ApplyTick()
    {
    }

    protected override void End()
    {
        if (isPlayer)
        {
            playerInstance.IsHeal = true;
        }
    }
}
