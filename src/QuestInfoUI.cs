/*
 * Fills an icon and description either from a quest asset, with the description chosen for the
 * given NPC stage, or for an enemy order, using the DataBase image and the given text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestInfoUI : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI description;

    public void SetInfo(QuestInfoScriptableObject quest, NPCStage npcStage)
    {
        icon.sprite = quest.Icon;
        description.text = quest.GetDescription(npcStage);
    }

    public void SetOrderInfo(Enum.EnemyTypeEnum enemyType, string text)
    {
        icon.sprite = DataBase.Instance.GetEnemyImageByType(enemyType);
        description.text = text;
    }
}
