using System.Collections.Generic;
using Enum;
using UnityEngine;

public class InnKeeperVillage : MonoBehaviour
{
    public void HandOverQuests()
    {
        var playerQuest = PlayerInstance.Instance.PlayerQuest;
        var questList = playerQuest.Quests;

        // Completed quests are collected first and removed afterwards, because removing from a
        // List while a foreach is iterating it throws InvalidOperationException.
        var questForCompleted = new List<Quest>();
        foreach (var quest in questList)
        {
            if (quest.questProgressType != QuestProgressType.Completed) continue;
            
            // Every completed quest pays its rewardCoins and rewardExp once before it is dropped.
            PlayerInstance.Instance.PlayerInventoryNew.AddCoin(quest.rewardCoins);
            PlayerInstance.Instance.PlayerStats.TakeExperience(quest.rewardExp);
            questForCompleted.Add(quest);
        }

        foreach (var quest in questForCompleted)
        {
            questList.Remove(quest);
        }
    }

    public void Hello()
    {
        // Clears both the dialogue stage and the quest marker after the greeting.
        GameSettings.Instance.SetNpcStageToVillage(VillagerType.InnKeeper, NPCStage.Nofing);
        GameSettings.Instance.UpdateVillageQuestStageByVillagerType(VillagerType.InnKeeper, QuestMarkEnum.QuestEmpty);
    }

    /// <summary>
    /// Кью-датель расчувствовал или решил, что игрок готов сразиться с сильным противником
    /// </summary>
    public void StartFirstActBoss()
    {
        GameSettings.Instance.StartFirstActBoss();
    }

    /// <summary>
    /// Игрок взял деньги за испуг
    /// </summary>
    public void EndFirstActBoss()
    {
        GameSettings.Instance.InnKeeperFirstActEnd();
    }
}
