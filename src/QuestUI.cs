using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One order slot of the quest board: its accept button and the texts showing the order.
/// </summary>
[System.Serializable]
public class QuestUI
{
    public GameObject questBtn;
    public TextMeshProUGUI goldText;
    public TextMeshProUGUI expText;
    public TextMeshProUGUI killsText;
    public Image spriteEnemy;
}
