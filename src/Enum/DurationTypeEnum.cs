namespace Enum
{
    /// <summary>
    /// How re-applying a buff changes its timer.
    /// </summary>
    public enum DurationTypeEnum
    {
        Nothing,
        Stacked,
        Refresh,
    }
}
