using System.Collections.Generic;
using UnityEngine;

public class RoyalGuardDealerVillage : DialogueVillage
{
   /// <summary>
   /// Pays coins and experience for every completed quest, then drops those quests from the list.
   /// </summary>
   public void HandOverQuests()
    {
        PlayerQuest playerQuest = PlayerInstance.Instance.PlayerQuest;
        List<Quest>  questsToComplete = new();
        foreach (var quest in playerQuest.Quests)
        {
            if(quest.questProgressType ==  QuestProgressType.Completed)
            {
                PlayerInstance.Instance.PlayerInventoryNew.AddCoin(quest.rewardCoins);
                PlayerInstance.Instance.PlayerStats.TakeExperience(quest.rewardExp);
                questsToComplete.Add(quest);
            }
        }

        // Removal happens in a second pass, so the quest list is not changed while it is being
        // enumerated.
        foreach(var quest in questsToComplete)
        {
            playerQuest.Quests.Remove(quest);
        }
    }
}
