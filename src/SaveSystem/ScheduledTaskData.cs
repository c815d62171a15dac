using System;

namespace SaveSystem
{
    /// <summary>
    /// Saved delayed update of a villager's stage and quest mark.
    /// </summary>
    [Serializable]
    public class ScheduledTaskData
    {
        public VillagerType villagerType;
        public NPCStage npcStage;
        public QuestMarkEnum questMarkEnum;
    }
}
