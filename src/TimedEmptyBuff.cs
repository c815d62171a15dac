/*
 * A timed buff with no effect of its own: all three hooks are left empty.
 */
using UnityEngine;

public class TimedEmptyBuff : TimedBuff
{
    public TimedEmptyBuff(ScriptableBuff buff, GameObject obj) : base(buff, obj)
    {
    }


    protected override void ApplyEffect()
    {
      
    }

    protected override void ApplyTick()
    {
      
    }

    protected override void End()
    {
    }
}
