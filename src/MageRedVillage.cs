/*
 * Holds the mage villager's dialogue actions: handing over the fireball book and rewarding the
 * player for learning the spell. Each action moves the shared mage story forward, grants an
 * ability point and speaks a line through the speech bubble.
 */
using System;
using UnityEngine;
using Enum;
public class MageRedVillage : DialogueVillage
{
    [Header("Components")]
    [SerializeField]
    private SpeechBubbleDialogue speechBubbleDialogue;

    [Header("Drop")]
    [SerializeField]
    private ItemAbstractObject  fireballBook;

    public void GiveFireballBook()
    {
        // Progress and the point are granted only if AddItem reports success. With a full
        // inventory nothing changes, so the player can ask again.
        if (PlayerInstance.Instance.PlayerInventoryNew.AddItem(fireballBook, 0))
        {
            speechBubbleDialogue.Talk("Теперь попробуй атаковать мишень");
            GameSettings.Instance.MageStory.BookHasBeenIssued();
            PlayerInstance.Instance.PlayerStats.UpgradeAbilityPoint(SkillPointType.Intellect,true);
        } else
        {
            speechBubbleDialogue.Talk("Кажется, у тебя нет места в инвентаре, освободи его и получишь книгу");
        }
        
    }

    public void FireballWasLearned()
    {
        PlayerInstance.Instance.PlayerStats.UpgradeAbilityPoint(SkillPointType.Wisdom, true);
        GameSettings.Instance.MageStory.FireballWasLearned();
        speechBubbleDialogue.Talk("Отлично! Продолжай тренироваться и ты достигнешь высот в магии");
    }
}
