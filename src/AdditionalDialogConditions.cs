/*
 * Picks a situational dialogue that overrides a villager's usual lines, or returns null when no
 * special case holds so that DialogueFactory falls back to its regular lookups.
 * GetDialogueByGameState reads the villager's current NPC stage once and routes to one check per
 * villager type. Each check compares quest, inventory, companion or tutorial state against a
 * single condition and returns the matching dialogue assigned in the inspector. Villager types
 * without a case here never get an override.
 */
using UI.Village.Npc;
using UnityEngine;

public class AdditionalDialogConditions : MonoBehaviour
{
    [Header("Кастомные условия стражника с квестами")]

    [Header("Нет заданий для сдачи")]
    [SerializeField] DialogueObject noCompletedTasks;

   
    [Header("Кастомные условия Dwarf")]

    [Header("Является компаньоном")]
    [SerializeField] DialogueObject dwarfNoLongerCompanion;
    

    [Header("Кастомные условия Bandit Slingshot")]

    [Header("Является компаньоном")]
    [SerializeField] DialogueObject slingshotNoLongerCompanion;
    

    [Header("Кастомные условия барда")] 

    [Header("Потерянная гитара")]
    [SerializeField] DialogueObject gitareNotFoundDialogueObject;
    [SerializeField] ItemAbstractObject gitareItem;

    [Header("Кастомные условия щитоносца")]

    [Header("Смерть в туториале")]
    [SerializeField] DialogueObject banditTauntNeedHelpDead;

    [Header("Кастомные условия стражника")]

    [Header("Смерть в туториале")]
    [SerializeField] DialogueObject royalGuardPrisonerFirstDead;

    public DialogueObject GetDialogueByGameState(VillagerType villageType)
    {
        // The stage is read for every type, but only the Bard, BanditTaunt and RoyalGuard checks
        // use it.
        NPCStage npcStage = GameSettings.Instance.GetActualNpcStage(villageType);
        switch (villageType)
        {
            case VillagerType.Bard: return BardDialogue(npcStage);
            case VillagerType.RoyalGuardDealer: return RoyalGuardDealerDialogue();
            case VillagerType.Dwarf: return DwarfDialogue();
            case VillagerType.BanditSlingshot: return BanditSlingshotDialogue();
            case VillagerType.BanditTaunt: return BanditTauntDialogue(npcStage);
            case VillagerType.RoyalGuard: return RoyalGuardDialogue(npcStage);
            default: return null;
        }
    }

    //*Note: Кастомные диалоги
    private DialogueObject RoyalGuardDealerDialogue()
    {
        // Returning null lets the normal dialogue run, so noCompletedTasks is shown only while
        // IsExistCompletedQuest reports none.
        if (PlayerInstance.Instance.PlayerQuest.IsExistCompletedQuest()) return null;

        return noCompletedTasks;
    }

    private DialogueObject DwarfDialogue()
    {
        // The override applies when the DwarfVillage instance exists and its warrior has a squad
        // leader. The null check keeps scenes without that instance from throwing.
        if (DwarfVillage.Instance != null && DwarfVillage.Instance.WarriorCore.SquadLeader != null)
            return dwarfNoLongerCompanion;

        return null;
    }

    private DialogueObject BanditSlingshotDialogue()
    {
        if (BanditSlingshotVillager.Instance != null && BanditSlingshotVillager.Instance.WarriorCore.SquadLeader != null)
            return slingshotNoLongerCompanion;

        return null;
    }

    private DialogueObject BardDialogue(NPCStage? stage)
    {
        // The override applies only at stage BardWaitGitare and only while gitareItem is absent
        // from the inventory. Once the player carries it, null lets the stage dialogue take over.
        if (stage == NPCStage.BardWaitGitare)
        {
            if (!PlayerInstance.Instance.PlayerInventoryNew.IsExistItemByGuid(gitareItem)) return gitareNotFoundDialogueObject;
        }

        return null;
    }
   
    private DialogueObject BanditTauntDialogue(NPCStage? stage)
    {
        // Both tutorial-death overrides read the same IsDeadInTutorial flag, but each applies only
        // at its own villager's stage.
        if (stage == NPCStage.BanditTauntNeedHelp)
        {
            if (GameSettings.Instance.IsDeadInTutorial) return banditTauntNeedHelpDead;
        }

        return null;
    }

    private DialogueObject RoyalGuardDialogue(NPCStage? stage)
    {
        if (stage == NPCStage.RoyalGuardPrisonerFirst)
        {
            if (GameSettings.Instance.IsDeadInTutorial) return royalGuardPrisonerFirstDead;
        }

        return null;
    }
}
