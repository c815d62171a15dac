namespace Enum
{
    /// <summary>
    /// Kind of healing potion; values come from item assets.
    /// </summary>
    public enum HealingPotionTypeEnum
    {
    }
}
