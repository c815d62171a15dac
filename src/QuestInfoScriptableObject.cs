/*
 * Asset that describes one villager's quest: the villager, an icon and quest texts, each tied to
 * an NPC stage.
 */
using System.Collections.Generic;
using Quests.Entity;
using UnityEngine;

[CreateAssetMenu(menuName = "Quest System/Quest Info", fileName = "NewQuestInfo")]
public class QuestInfoScriptableObject : ScriptableObject
{
    [SerializeField] private VillagerType villager;
    [SerializeField] private Sprite icon;
    [SerializeField] private List<QuestDescription> descriptions = new();

    public VillagerType Villager => villager;
    public Sprite Icon => icon;
    public List<QuestDescription> Descriptions => descriptions;

    /// <summary>
    /// Returns the localized text of the first description whose stage matches; when none matches
    /// it returns an empty string without localizing.
    /// </summary>
    public string GetDescription(NPCStage npcStage)
    {
        foreach (QuestDescription description in descriptions)
        {
            if (description.NpcStage == npcStage)
            {
                return LifeLocalization.GetTranslationText(description.Description);
            }
        }

        return "";
    }
}
