/// <summary>
/// Quest marker shown over a villager.
/// </summary>
public enum QuestMarkEnum
{
    Empty,
    QuestEmpty,
    QuestWaiting,
    SideQuestReady,
    SideQuestComplete,
    MainQuestReady,
    MainQuestComplete,
}
