/*
 * Advances the Bard's story: FindMuse sets the Bard's village stage to BardFindMuse and marks the
 * Bard's quest as waiting.
 */
using UnityEngine;

public class BardStory : MonoBehaviour
{
    [SerializeField]
    private GameSettings gameSetting;

    public void FindMuse()
    {
        gameSetting.SetNpcStageToVillage(VillagerType.Bard, NPCStage.BardFindMuse);
        gameSetting.UpdateVillageQuestStageByVillagerType(VillagerType.Bard, QuestMarkEnum.QuestWaiting);
    }
}
