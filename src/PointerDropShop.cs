/*
 * Drop target that takes an item out of a drag and, when isNeedSell is set, pays the player half
 * its price per unit. Quest items, and any drop during the tutorial, are refused.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerDropShop : MonoBehaviour, IDropHandler
{
    [SerializeField]
    private bool isNeedSell;

    public void OnDrop(PointerEventData eventData)
    {
        DraggableItem draggableItem = eventData.pointerDrag.GetComponent<DraggableItem>();

        if (draggableItem == null)
        {
            return;
        }

        if (draggableItem.SavedInventoryItem.IsQuestItem || GameSettings.Instance.IsTutorial())
        {
            return;
        }

        int count = draggableItem.SavedInventoryItemCount == 0 ? 1 : draggableItem.SavedInventoryItemCount;

        // Integer division: a price of 15 and a count of 3 give 45 / 2 = 22 coins, and a stashed
        // count of 0 counts as one unit.
        int price = draggableItem.SavedInventoryItem.Price == 0
            ? 0
            : draggableItem.SavedInventoryItem.Price * count / 2;

        if (isNeedSell && price != 0)
        {
            PlayerInstance.Instance.PlayerInventoryNew.AddCoin(price);
        }

        draggableItem.RemoveSavedItem();
    }
}
