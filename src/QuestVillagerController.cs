/*
 * Shows the quest mark above one villager. At start it looks up that villager's stage in
 * GameSettings and shows the sprite of the first mark whose type matches, hiding the image when
 * there is no stage or no match. SetQuestState shows a given mark directly and Hide hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestVillagerController: MonoBehaviour
{
    [SerializeField] private Element.QuestMark[] questMarks;
    [SerializeField] private VillagerType villagerType;
    [SerializeField] private Image questMarkImage;

    private void Start()
    {
        UpdateQuestState();
    }

    /// <summary>
    /// When no mark matches, the image keeps its current visibility and sprite, unlike
    /// UpdateQuestState, which hides it.
    /// </summary>
    public void SetQuestState(QuestMarkEnum mark)
    {
        foreach (var questMark in questMarks)
        {
            if (questMark.QuestMarkType == mark)
            {
                questMarkImage.gameObject.SetActive(true);
                questMarkImage.sprite = questMark.QuestMarkSprite;
                return;
            }
        }

        return;
    }

    public void Hide()
    {
        questMarkImage.gameObject.SetActive(false);
    }

    public void UpdateQuestState()
    {
        var villStage = GameSettings.Instance.GetVillageQuestStageByVillagerType(villagerType);
        // A null stage means GameSettings has none for this villager type, and the image is
        // hidden.
        if (villStage != null)
        {
            foreach (var questMark in questMarks)
            {
                if (questMark.QuestMarkType == villStage.QuestMarkType)
                {
                    questMarkImage.gameObject.SetActive(true);
                    questMarkImage.sprite = questMark.QuestMarkSprite;
                    return;
                }
            }
        }

        questMarkImage.gameObject.SetActive(false);
    }
}
