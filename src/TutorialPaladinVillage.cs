/*
 * Tutorial steps with the village guard. StopFight shows a hint, turns the warrior off and sends
 * it walking to the player. TalkWithPlayer moves the RoyalGuard to its after-prologue stage, then
 * opens its dialogue.
 */
using Quests.BanditsQuest;
using UnityEngine;

public class TutorialPaladinVillage : MonoBehaviour
{
    [SerializeField]
    private WarriorCore warriorCore;
    [SerializeField]
    private NavMeshHelper navMeshHelper;
    [SerializeField]
    private DialogueVillage dialogueVillage;

    public void StopFight()
    {
        PlayerModalInfo.Instance.Open("Найдите капитана и поговорите с ним", 5);
        warriorCore.SetWarriorState(isActive: false);
        navMeshHelper.Walk(PlayerInstance.Instance.transform);
    }

    public void TalkWithPlayer()
    {
        GameSettings.Instance.SetNpcStageToVillage(VillagerType.RoyalGuard, NPCStage.AfterTutorialPrologue);
        dialogueVillage.Interact();
    }
}
