namespace Enum
{
    /// <summary>
    /// Stat row of an item tooltip.
    /// </summary>
    public enum TooltipDataTypeEnum
    {
        Armor,
        Health,
        HealthRegeneration,
        MoveSpeed,
        Damage,
        AttackSpeed,
        MagicResistence,
    }
}
