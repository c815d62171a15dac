namespace Enum
{
    /// <summary>
    /// What a tooltip pointer shows.
    /// </summary>
    public enum TooltipTypeEnum
    {
        SimpleDescription,
        InventoryItem,
        Buff,
    }
}
