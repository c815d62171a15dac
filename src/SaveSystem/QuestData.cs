using System;
using Enum;

namespace SaveSystem
{
    /// <summary>
    /// Saved kill order of the player.
    /// </summary>
    [Serializable]
    public class QuestData
    {
        public EnemyTypeEnum enemyTypeEnum;
        public int currentKill;
        public int needKill;
        public int rewardCoins;
        public int rewardExp;
        public QuestProgressType questProgressType;
    }
}
