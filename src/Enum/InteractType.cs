namespace Enum
{
    /// <summary>
    /// Kind of interaction prompt.
    /// </summary>
    public enum InteractType
    {
        Speak,
        Inspect,
        Look,
        PickUp,
    }
}
