/*
 * Builds the quest log panel: one entry per villager whose quest mark is active, plus one per
 * unfinished kill order. UpdateQuestsInfo first destroys villager entries that are no longer
 * active and every order entry, then creates or refreshes the villager entries and rebuilds the
 * orders. Villager entries persist between updates in a dictionary keyed by villager type; order
 * entries are recreated on each update.
 */
using System.Collections.Generic;
using System.Linq;
using Quests;
using UnityEngine;

public class QuestsInfo : MonoBehaviour
{
    [SerializeField] private PlayerInstance playerInstance;
    [SerializeField] private QuestInfoUI questInfoUIPrefab;
    [SerializeField] private Transform questBox;
    [SerializeField] private QuestInfoScriptableObject royalGuardDealerQuest;
    
    /// <summary>
    /// Kept across updates so a refresh reuses existing entries instead of creating duplicates.
    /// </summary>
    private Dictionary<VillagerType, QuestInfoUI> questsInfoUI = new();
    /// <summary>
    /// Rebuilt from scratch on every update by DeleteOrders and UpdateOrderInfo.
    /// </summary>
    private List<QuestInfoUI> enemyOrders = new();
    
    void Start()
    {
        UpdateQuestsInfo();
    }

    public void UpdateQuestsInfo()
    {
        DeleteQuests();
        DeleteOrders();
        
        foreach (var villStage in GameSettings.Instance.VillagersQuestStage)
        {
            var questMark = villStage.QuestMarkType;
            // Villagers with a QuestEmpty, Empty or SideQuestReady mark get no entry; DeleteQuests
            // uses the same filter, so the two lists must be changed together.
            if (questMark is 
                QuestMarkEnum.QuestEmpty 
                or QuestMarkEnum.Empty 
                or QuestMarkEnum.SideQuestReady) 
                continue;
            

            if (!questsInfoUI.TryGetValue(villStage.VillagerType, out var questInfoUI))
            {
                questInfoUI = Instantiate(questInfoUIPrefab, Vector3.zero, Quaternion.identity, questBox);
                questsInfoUI.Add(villStage.VillagerType, questInfoUI);
            }
            

            // When the factory has no info for this villager, the entry just created or reused is
            // destroyed and dropped from the dictionary.
            var questInfo = QuestDescriptionFactory.GetQuestInfo(villStage.VillagerType);
            if (questInfo == null)
            {
                if (questsInfoUI.ContainsKey(villStage.VillagerType))
                {
                    Destroy(questsInfoUI[villStage.VillagerType].gameObject);
                    questsInfoUI.Remove(villStage.VillagerType);
                }
            }
            else
            {
                questInfoUI.SetInfo(questInfo, GameSettings.Instance.GetActualNpcStage(villStage.VillagerType));
            }
        }

        UpdateOrderInfo();
    }

    public void UpdateOrderInfo()
    {
        // The completed-order entry is stored in the villager dictionary under RoyalGuardDealer,
        // so the next DeleteQuests removes it unless that villager has an active mark.
        if (playerInstance.PlayerQuest.IsExistCompletedQuest())
        {
            var questInfoUI = Instantiate(questInfoUIPrefab, Vector3.zero, Quaternion.identity, questBox);
            questInfoUI.SetInfo(royalGuardDealerQuest, NPCStage.Nofing);
            questsInfoUI.Add(VillagerType.RoyalGuardDealer, questInfoUI);
        }
        
        foreach (var quest in playerInstance.PlayerQuest.Quests)
        {
            // Completed orders are skipped; the remaining count is needKill minus currentKill, so
            // 10 needed with 3 killed shows 7.
            if(quest.questProgressType == QuestProgressType.Completed) continue;
            
            var questInfo = Instantiate(questInfoUIPrefab, Vector3.zero, Quaternion.identity, questBox);
            questInfo.SetOrderInfo(quest.enemyType, $"Убейте {quest.needKill} противников\n" +
                                                    $"Осталось {quest.needKill - quest.currentKill}\n" +
                                                    $"Награда {quest.rewardCoins} монет");
            enemyOrders.Add(questInfo);
        } 
    }

    private void DeleteQuests()
    {
        var existingTypes = new List<VillagerType>();
        foreach (var villStage in GameSettings.Instance.VillagersQuestStage)
        {
            var questMark = villStage.QuestMarkType;
            if (questMark is 
                QuestMarkEnum.QuestEmpty 
                or QuestMarkEnum.Empty 
                or QuestMarkEnum.SideQuestReady) 
                continue;
            
            existingTypes.Add(villStage.VillagerType);
        }
        
        // ToList takes a copy of the keys, so removing from the dictionary in the loop below does
        // not break the enumeration.
        var keysToRemove = questsInfoUI.Keys
            .Where(key => !existingTypes.Contains(key))
            .ToList();

        foreach (var key in keysToRemove)
        {
            if (questsInfoUI.TryGetValue(key, out var questInfoUI))
            {
                // Unity's null check is also true for an entry whose object was already destroyed,
                // so it is only dropped from the dictionary.
                if(questInfoUI != null)
                    Destroy(questInfoUI.gameObject);
            }
            questsInfoUI.Remove(key);
        }
    }

    private void DeleteOrders()
    {
        foreach (var order in enemyOrders)
        {
            // Destroy takes effect at the end of the frame, so these entries are still under
            // questBox while the new ones are added.
            Destroy(order.gameObject);
        }
        enemyOrders.Clear();
    }
}
