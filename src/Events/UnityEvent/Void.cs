namespace Events.UnityEvent
{
    /// <summary>
    /// Empty payload of events that carry no value.
    /// </summary>
    [System.Serializable]
    public struct Void
    {
    }
}
