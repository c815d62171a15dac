namespace Enum
{
    /// <summary>
    /// Key of a travel prompt text.
    /// </summary>
    public enum TextEnum
    {
        ReturnToVillage,
        ContinueJourney,
    }
}
