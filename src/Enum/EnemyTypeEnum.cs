namespace Enum
{
    /// <summary>
    /// Enemy kind; keys kill orders and enemy portraits.
    /// </summary>
    public enum EnemyTypeEnum
    {
        Spider,
    }
}
