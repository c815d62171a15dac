/*
 * Record tying a villager type, a quest mark kind and an NPC stage together; all three come from
 * the constructor and have no setters afterwards.
 */
using Enum;

namespace Element
{
    public class QuestScheduledTask
    {
        private VillagerType villagerType;
        private QuestMarkEnum questMark;
        private NPCStage stage;

        public QuestScheduledTask(VillagerType villagerType, QuestMarkEnum questMark,
            NPCStage stage)
        {
            this.villagerType = villagerType;
            this.questMark = questMark;
            this.stage = stage;
        }

        public VillagerType VillagerType => villagerType;

        public QuestMarkEnum QuestMark => questMark;

        public NPCStage Stage => stage;
    }
}
