namespace Enum
{
    /// <summary>
    /// Damage channel: Physical meets armor, Magical meets magic resistance; All is an immunity to both.
    /// </summary>
    public enum DamageTypeEnum
    {
        Physical,
        Magical,
        All,
    }
}
