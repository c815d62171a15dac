namespace Enum
{
    /// <summary>
    /// Potion category; values come from item assets.
    /// </summary>
    public enum PotionTypeEnum
    {
    }
}
