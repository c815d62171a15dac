using UnityEngine;

/// <summary>
/// Runtime side of a ScriptableBuff on one object. Re-activation follows the asset's DurationType
/// and IsEffectStacked; a stacked effect is ended before it is applied again.
/// </summary>
public abstract class TimedBuff
{
    protected bool isPlayer;

    private bool isActive;
    private float tickTime;

    public ScriptableBuff Buff { get; }
    public int EffectStacks { get; private set; }
    public float TickRate { get; protected set; }
    public float RemainingDuration { get; set; }
    public bool IsFinished { get; private set; }

    protected TimedBuff(ScriptableBuff buff, GameObject obj)
    {
        Buff = buff;
        TickRate = buff.TickRate;
    }

    public void Activate()
    {
        // First activation keeps a duration set beforehand (a loaded buff), otherwise takes the full one.
        if (!isActive)
        {
            isActive = true;
            IsFinished = false;
            EffectStacks = 1;
            if (RemainingDuration <= 0)
            {
                RemainingDuration = Buff.Duration;
            }
            ApplyEffect();
            return;
        }

        if (Buff.IsEffectStacked)
        {
            EffectStacks += 1;
            End();
            ApplyEffect();
        }

        // Nothing leaves a running timer alone; Stacked adds the duration, Refresh restarts it.
        switch (Buff.DurationType)
        {
            case Enum.DurationTypeEnum.Stacked:
                RemainingDuration += Buff.Duration;
                break;
            case Enum.DurationTypeEnum.Refresh:
                RemainingDuration = Buff.Duration;
                break;
        }
    }

    /// <summary>
    /// ApplyTick runs once per TickRate seconds (never with a TickRate of zero); at zero time left the effect ends.
    /// </summary>
    public virtual void Tick(float delta)
    {
        RemainingDuration -= delta;
        tickTime += delta;
        while (TickRate > 0 && tickTime >= TickRate)
        {
            tickTime -= TickRate;
            ApplyTick();
        }

        if (RemainingDuration <= 0)
        {
            Disable();
        }
    }

    /// <summary>
    /// Ends the effect now, whatever time is left.
    /// </summary>
    public void Disable()
    {
        if (isActive)
        {
            isActive = false;
            End();
        }
        IsFinished = true;
    }

    protected abstract void ApplyEffect();

    protected abstract void ApplyTick();

    protected abstract void End();
}
