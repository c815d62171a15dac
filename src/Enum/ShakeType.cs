namespace Enum
{
    /// <summary>
    /// Camera shake preset.
    /// </summary>
    public enum ShakeType
    {
        ShortLight,
        ShortStrong,
        LongMedium,
    }
}
