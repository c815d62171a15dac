/*
 * Keeps the player's kill quests, counts kills toward them, and converts them to and from
 * QuestData for saving. AddQuest merges a new quest into an existing one of the same enemy type.
 * Loading goes through AddQuest, so saved entries of the same type merge as well.
 */
using System.Collections.Generic;
using Element;
using SaveSystem;
using UnityEngine;

public class PlayerQuest : MonoBehaviour
{
    public List<Quest> Quests => quests;

    [SerializeField] private List<Quest> quests = new List<Quest>();

    /// <summary>
    /// A second quest for an enemy type already held adds its kill target and rewards to the
    /// existing one and puts it back in progress, while kills already counted stay. Example:
    /// holding 3 of 5 and adding a 4-kill quest gives 3 of 9.
    /// </summary>
    public void AddQuest(Quest newQuest)
    {
        foreach (var questEntity in quests)
        {
            if (questEntity.enemyType == newQuest.enemyType)
            {
                questEntity.needKill += newQuest.needKill;
                questEntity.rewardCoins += newQuest.rewardCoins;
                questEntity.rewardExp += newQuest.rewardExp;
                questEntity.questProgressType = QuestProgressType.Progress;
                return;
            }
        }
        
        quests.Add(newQuest);
    }

    public void UpdateQuests(EnemyEntity enemyEntity)
    {
        if (quests.Count == 0)
        {
            return;
        }
        
        foreach (var quest in quests)
        {
            // Only quests still in progress count, and only the first match gets the kill before
            // the loop stops.
            if (quest.enemyType == enemyEntity.EnemyType && quest.questProgressType == QuestProgressType.Progress)
            {
                quest.currentKill += 1;

                // Reaching the target marks the quest completed, which stops further counting for
                // it.
                if (quest.currentKill >= quest.needKill)
                {
                    quest.questProgressType = QuestProgressType.Completed;
                }

                return;
            }
        }
    }

    /// <summary>
    /// True when any quest is completed; an empty list gives false.
    /// </summary>
    public bool IsExistCompletedQuest()
    {
        foreach (var quest in quests)
        {
            if (quest.questProgressType == QuestProgressType.Completed)
            {
                return true;
            }
        }

        return false;
    }

    public List<QuestData> MakeQuestsData()
    {
        List<QuestData> questsData = new List<QuestData>();
        foreach (var quest in quests)
        {
            questsData.Add(new QuestData
            {
                enemyTypeEnum = quest.enemyType,
                currentKill = quest.currentKill,
                needKill = quest.needKill,
                rewardCoins = quest.rewardCoins,
                rewardExp = quest.rewardExp,
                questProgressType = quest.questProgressType
            });
        }

        return questsData;
    }
    
    public void LoadFromQuestsData(List<QuestData> questsData)
    {
        foreach (var questData in questsData)
        {
            AddQuest(new Quest
                {
                    enemyType = questData.enemyTypeEnum,
                    currentKill = questData.currentKill,
                    needKill = questData.needKill,
                    rewardCoins = questData.rewardCoins,
                    rewardExp = questData.rewardExp,
                    questProgressType = questData.questProgressType,
                }
            );
        }
    }
}
