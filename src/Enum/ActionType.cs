namespace Enum
{
    /// <summary>
    /// Scheduled action of a village character.
    /// </summary>
    public enum ActionType
    {
        MoveToRandomPoint,
        Eat,
        Sleep,
        Mine,
        Idle,
    }
}
