/*
 * Chooses the dialogue a villager shows and serves villager names and icons. GetCurrentDialogue
 * tries three sources in a fixed priority: the AdditionalDialogConditions override, then a
 * dialogue matched to the villager's NPC stage, then one matched to the global game stage with a
 * Default fallback. The first non-null result wins. DialogueVillage and DialogueUI reach this
 * class through the static Instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueFactory : MonoBehaviour
{
    [SerializeField] List<VillageDialogue> VillageDialogues = new();
    [SerializeField] List<VillageDialogue> VillageStageDialogues = new();
    [SerializeField] private List<VillagerInfo> villagerInfos = new();
    [SerializeField] AdditionalDialogConditions additionalDialogConditions = null;

    private Dictionary<VillagerType, VillagerInfo> villagerInfoDictionary = new();
    public static DialogueFactory Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        foreach (VillagerInfo item in villagerInfos)
        {
            // Dictionary.Add throws on a repeated VillagerType, so each type may appear only once
            // in villagerInfos.
            villagerInfoDictionary.Add(item.VillagerType, item);
        }
    }

    public VillagerInfo GetVillagerInfoByType(VillagerType type)
    {
        // The indexer throws KeyNotFoundException for a type missing from villagerInfos, and
        // DialogueUI calls this method for every dialogue it shows.
        return villagerInfoDictionary[type];
    }

    public DialogueObject GetCurrentDialogue(VillagerType villagerType) 
    {
        DialogueObject customDialogue = additionalDialogConditions != null ? additionalDialogConditions.GetDialogueByGameState(villagerType) : null;
        if(customDialogue != null)  return customDialogue;

        DialogueObject stageDialogues = GetDialogueByStage(villagerType);
        if (stageDialogues != null)
            return stageDialogues;

        DialogueObject villageDialogues = GetDialogueByVillagerType(villagerType);
        if (villageDialogues != null)
            return villageDialogues;

        return null;
    }

    private DialogueObject GetDialogueByStage(VillagerType villagerType)
    {
        NPCStage npcStage = GameSettings.Instance.GetActualNpcStage(villagerType);

        // The first entry in list order whose villager and NPC stage both match wins, and later
        // duplicates are never reached.
        foreach (VillageDialogue dialog in VillageStageDialogues)
        {
            if (dialog.villagerType == villagerType)
            {
                foreach (Dialogue dialogue in dialog.dialogues)
                {
                    if (dialogue.NpcStage == npcStage)
                        return dialogue.DialogueObject;
                }
            }
        }

        return null;
    }

    private DialogueObject GetDialogueByVillagerType(VillagerType villagerType) 
    {
        DialogueObject defaultDialogue = null;
        foreach (VillageDialogue dialog in VillageDialogues)
        {
            if (dialog.villagerType == villagerType)
            {
                foreach(Dialogue dialogue in dialog.dialogues)
                {
                    // An exact game-stage match returns at once. Otherwise the last Default entry
                    // seen is returned after the scan. For example, entries [Default: A, X: B]
                    // give B when GameStage is X and A for any other stage.
                    if (dialogue.GameStageEnum == GameStage.Default)
                        defaultDialogue = dialogue.DialogueObject;

                    if (dialogue.GameStageEnum == GameSettings.Instance.GameStage)
                        return dialogue.DialogueObject;
                }
            }
        }

        return defaultDialogue;
    }
}
