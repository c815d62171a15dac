/*
 * Base buff asset holding settings shared by all buffs, exposed read-only except GuidItem. Each
 * subclass turns itself into a runtime TimedBuff for a given object through InitializeBuff.
 */
using UnityEngine;

public abstract class ScriptableBuff : ScriptableObject
{
    [SerializeField]
    private string buffName;

    [SerializeField, TextArea(1, 3)]
    private string buffDescription;
    
    [SerializeField]
    private float duration;

    [SerializeField]
    private float tickRate;

    [SerializeField]
    private Enum.DurationTypeEnum durationType;

    [SerializeField]
    private bool isEffectStacked;

    [SerializeField]
    private bool isNegativeEffect;

    [SerializeField]
    private string guidItem;

    [SerializeField]
    private Sprite debuffIcon;

    [SerializeField]
    private bool isNeedShowBuff;
    
    /// <summary>
    /// MeleeAttack calls this once per hit target. The asset itself is shared by every target, so
    /// target-specific data can only live in the returned TimedBuff.
    /// </summary>
    public abstract TimedBuff InitializeBuff(GameObject obj);

    public float Duration => duration;

    public float TickRate => tickRate;

    public Enum.DurationTypeEnum DurationType => durationType;

    public bool IsEffectStacked => isEffectStacked;

    public bool IsNegativeEffect => isNegativeEffect;

    public Sprite DebuffIcon => debuffIcon;

    public string Name => buffName;

    public string Description => buffDescription;

    public bool IsNeedShowBuff => isNeedShowBuff;

    /// <summary>
    /// The only setter here; since assets are shared, a runtime change is seen by every user of
    /// this asset.
    /// </summary>
    public string GuidItem
    {
        get => guidItem;
        set => guidItem = value;
    }
}
