namespace Enum
{
    /// <summary>
    /// Story task already finished.
    /// </summary>
    public enum CompletedTaskEnum
    {
        HelloMagic,
        HelloFisher,
        DefeatFirstPrisoner,
        SaveBandits,
        DefeatFirstActBoss,
    }
}
