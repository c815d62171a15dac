/*
 * Holds only public serializable fields and lists, with no logic, so the save can write and read
 * GameSettings' story progress as one object under a single key.
 */
using System;
using System.Collections.Generic;
using Element;
using Enum;

namespace SaveSystem
{
    /// <summary>
    /// Saved story progress of GameSettings.
    /// </summary>
    [Serializable]
    public class GameSettingData
    {
        public GameStage gameStage;
        public bool isBanditTauntQuest;
        public bool isDruidQuest;
        public bool isFirstPrisonerQuest;
        public bool isDeadInTutorial;
        public List<VillageDialogueStage> villageType;
        public List<VillagerType> activeVillagerTypes;
        public List<VillageQuestStage> villagersQuestStage;
        public List<CompletedTaskEnum> completedTasks;
        public List<ScheduledTaskData> questScheduledTasks;
    }
}
