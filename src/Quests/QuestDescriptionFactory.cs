using UnityEngine;

namespace Quests
{
    /// <summary>
    /// Finds a villager's quest info among the QuestInfoScriptableObject assets in Resources.
    /// </summary>
    public static class QuestDescriptionFactory
    {
        /// <summary>
        /// Returns null when no asset belongs to the villager.
        /// </summary>
        public static QuestInfoScriptableObject GetQuestInfo(VillagerType villagerType)
        {
            foreach (QuestInfoScriptableObject questInfo in Resources.LoadAll<QuestInfoScriptableObject>(""))
            {
                if (questInfo.Villager == villagerType)
                    return questInfo;
            }

            return null;
        }
    }
}
