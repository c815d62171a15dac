/*
 * A quest board that fills its slots with random spider-kill quests on start. It shows how many
 * are open through the board sprite and a side-quest mark on a villager, and opens a quest table
 * on interaction. Interaction is allowed only while GameSettings reports an active order.
 * AcceptQuest hands the slot's quest to the player, hides its button and refreshes the board.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Enum;
using Interactable;

public class QuestsOrderInteract : InteractableWithIconBox
{
    public GameObject questTable;
    public QuestUI[] questBtn;
    [SerializeField]private Quest[] _quests;

    [SerializeField] private Sprite emptyBoard;
    [SerializeField] private Sprite mediumBoard;
    [SerializeField] private Sprite fullBoard;
    [Header("Component")]
    [SerializeField] private SpriteRenderer spriteRenderer; 
    [SerializeField]private QuestVillagerController questVillagerController;

    private void Start()
    {
        CreateQuestsOrder();
        UpdateState();
        if (!GameSettings.Instance.IsOrderActive())
        {
            questVillagerController.Hide();
        }
    }
    public override void Interact()
    {
        questTable.SetActive(true);
    }

    public void DeSelect()
    {
        questTable.SetActive(false);
    }

    public override bool IsInteractionAllowed()
    {
        return GameSettings.Instance.IsOrderActive();
    }

    private void CreateQuestsOrder()
    {
        for (int i = 0; i < questBtn.Length; i++)
        {
            // Each slot gets a quest with a 60% chance. Other slots are left untouched.
            if (Random.value < 0.6f)
            {
                _quests[i] = CreateQuest(i);
                questBtn[i].questBtn.SetActive(true);
            }
        }
    }

    public void AcceptQuest(int id)
    {
        PlayerInstance.Instance.PlayerQuest.AddQuest(_quests[id]);
        questBtn[id].questBtn.SetActive(false);
        UpdateState();
    }

    private Quest CreateQuest(int id)
    {
        // Integer Random.Range excludes the upper bound, so kills, coins and experience each fall
        // between 1 and 4.
        Quest quest = new Quest
        {
            enemyType = EnemyTypeEnum.Spider,
            needKill = Random.Range(1, 5),
            rewardCoins = Random.Range(1, 5),
            rewardExp = Random.Range(1, 5),
            questProgressType = QuestProgressType.Progress
         };

        UpdateQuestUI(quest,id);
        return quest;
    }

    private void UpdateQuestUI(Quest quest, int id)
    {
        questBtn[id].goldText.text = quest.rewardCoins.ToString();
        questBtn[id].expText.text = quest.rewardExp.ToString();
        questBtn[id].killsText.text = quest.needKill.ToString();
        questBtn[id].spriteEnemy.sprite = DataBase.Instance.GetEnemyImageByType(quest.enemyType);
    }

    private void UpdateState()
    {
        // The board sprite depends on the number of active buttons: 0 shows the empty board, 3 the
        // full board, and any other count the medium board. For example, two open quests show the
        // medium sprite.
        int questCount = questBtn.Count(quest => quest.questBtn.activeSelf);
        spriteRenderer.sprite = questCount switch
        {
            0 => emptyBoard,
            3 => fullBoard,
             _ => mediumBoard,
        };

        if(questCount > 0)
        {
            questVillagerController.SetQuestState(QuestMarkEnum.SideQuestReady);
        } else
        {
            questVillagerController.Hide();
        }
            
    }
}
