/// <summary>
/// State of a kill order: Progress while counting kills, then Completed.
/// </summary>
public enum QuestProgressType
{
    Progress,
    Completed,
}
