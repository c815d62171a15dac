using Enum;

/// <summary>
/// Order to kill needKill enemies of one type for coins and experience. A class, so PlayerQuest
/// can add to a quest it already holds.
/// </summary>
[System.Serializable]
public class Quest
{
    public EnemyTypeEnum enemyType;
    public int needKill;
    public int currentKill;
    public int rewardCoins;
    public int rewardExp;
    public QuestProgressType questProgressType;
}
