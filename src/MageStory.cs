/*
 * Moves the mage quest forward in the shared game settings. Issuing the book sets a waiting stage
 * and a waiting mark. Learning the fireball records the completed task and clears both the stage
 * and the mark.
 */
using UnityEngine;

public class MageStory : MonoBehaviour
{
    [SerializeField] private GameSettings gameSetting;

    public void BookHasBeenIssued() 
    {
        gameSetting.SetNpcStageToVillage(VillagerType.MageRed, NPCStage.MageWait);
        gameSetting.UpdateVillageQuestStageByVillagerType(VillagerType.MageRed, QuestMarkEnum.QuestWaiting);
    }

    public void FireballWasLearned()
    {
        gameSetting.CompletedTasks.Add(Enum.CompletedTaskEnum.HelloMagic);

        gameSetting.SetNpcStageToVillage(VillagerType.MageRed, NPCStage.Nofing);
        gameSetting.UpdateVillageQuestStageByVillagerType(VillagerType.MageRed, QuestMarkEnum.QuestEmpty);
    }
}
