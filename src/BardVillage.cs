/*
 * Dialogue handlers for the bard's guitar quest that move the bard's quest state in GameSettings
 * and take items from, or give items to, the player's inventory.
 */
using UnityEngine;

public class BardVillage : MonoBehaviour
{
    [SerializeField] private ItemAbstractObject gitareItem;
    [SerializeField] private ItemAbstractObject bootsOfSpeed;
    
    /// <summary>
    /// Игрок согласился на поиск
    /// </summary>
    public void YesShowGitare()
    {
        GameSettings.Instance.AcceptFindGuitar();
    }

    /// <summary>
    /// Ищем гитару
    /// </summary>
    public void FindGitare()
    {
        var playerInventoryNew = PlayerInstance.Instance.PlayerInventoryNew;
        // Nothing happens unless the player carries the guitar. If they do, it is removed and
        // GameSettings.FoundGuitar clears the bard's marker and schedules his next stage 180
        // seconds later.
        if (playerInventoryNew.IsExistItemByGuid(gitareItem))
        {
            playerInventoryNew.RemoveItem(gitareItem, 0);
            GameSettings.Instance.FoundGuitar();
        }
    }

    /// <summary>
    /// Бард нашел гитару
    /// </summary>
    public void FoundGuitar()
    {
        // Gives the boots, 25 coins and 20 experience without changing any quest state.
        PlayerInstance.Instance.PlayerInventoryNew.AddItem(bootsOfSpeed, 0);
        PlayerInstance.Instance.PlayerInventoryNew.AddCoin(25);
        PlayerInstance.Instance.PlayerStats.TakeExperience(20);
    }
    
    /// <summary>
    /// Нашли музу для барда
    /// </summary>
    public void FindMuse()
    {
        GameSettings.Instance.BardStory.FindMuse();
    }
}
