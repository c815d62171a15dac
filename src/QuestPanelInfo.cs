/*
 * Shows the quest text panel, or hides it when given an empty string.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestPanelInfo : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI questText;
    [SerializeField] private GameObject questObject;

    public void ChangeQuestInfo(string text)
    {
        // On an empty string only the panel is hidden; the old text stays in place.
        if (text == "")
        {
            questObject.SetActive(false);
            return;
        }

        questText.text = text;
        questObject.SetActive(true);
    }
}
