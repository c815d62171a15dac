namespace Enum
{
    /// <summary>
    /// Style of a floating damage number.
    /// </summary>
    public enum DamageColorEnum
    {
        Heal,
        Damage,
        EnemyDamage,
        EnemyCrit,
    }
}
