/*
 * Clicking a filled chest slot moves its whole stack into the player's inventory when some slot is
 * empty or can stack the item. The inventory is then redrawn and the chest slot emptied. Otherwise
 * the info modal opens with a no-room message and the chest is left untouched. Clicks on an empty
 * slot do nothing.
 */
using UnityEngine.EventSystems;

namespace NewInventorySystem
{
    public class PointerClickChest : PointerClickStorage
    {
        public override void OnPointerClick(PointerEventData eventData)
        {
            var chestInventoryItem = eventData.pointerClick.GetComponent<ChestInventoryItem>();
            var playerInventory = PlayerInstance.Instance.PlayerInventoryNew;
            if (chestInventoryItem.Item!= null)
            {
                if (playerInventory.IsExistEmptyOrCanStackedSlot(chestInventoryItem.Item))
                {
                    playerInventory.AddItem(chestInventoryItem.Item, chestInventoryItem.Count);
                    playerInventory.UpdateInventory();
                    chestInventoryItem.Remove();
                }
                else
                {
                    PlayerModalInfo.Instance.Open("Нет места в инвентаре", 2);
                }
            }

           
        }
    }
}
