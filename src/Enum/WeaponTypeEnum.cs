namespace Enum
{
    /// <summary>
    /// Weapon category of a hit.
    /// </summary>
    public enum WeaponTypeEnum
    {
        Empty,
        Melee,
        Sword,
    }
}
