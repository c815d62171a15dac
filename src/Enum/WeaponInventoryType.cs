namespace Enum
{
    /// <summary>
    /// Equipped weapon slot in use; Empty means bare hands.
    /// </summary>
    public enum WeaponInventoryType
    {
        Empty,
        Primary,
        Secondary,
    }
}
