/*
 * Buys from a shop slot when it is clicked. A filled slot's item is bought only when the player
 * has enough coins for its Price and the inventory has an empty or stackable slot. The slot's
 * Count is then added, the inventory redrawn and the Price passed to GetCoin. If either check
 * fails, a localized info message opens instead.
 */
using Enum;
using UnityEngine.EventSystems;

namespace NewInventorySystem
{
    public class PointerClickShop : PointerClickStorage
    {
        public override void OnPointerClick(PointerEventData eventData)
        {
            var inventoryItem = eventData.pointerClick.GetComponent<InventoryItem>();
            var playerInventory = PlayerInstance.Instance.PlayerInventoryNew;
       
            if (inventoryItem.Item != null)
            {
                if (IsEnoughCoin(inventoryItem.Item.Price))
                {
                    if (playerInventory.IsExistEmptyOrCanStackedSlot(inventoryItem.Item))
                    {
                        playerInventory.AddItem(inventoryItem.Item,inventoryItem.Count);
                        playerInventory.UpdateInventory();
                        // The shop slot is not cleared, so the same item can be bought again.
                        PlayerInstance.Instance.PlayerInventoryNew.GetCoin(inventoryItem.Item.Price);
                       
                    }
                    else
                    {
                        PlayerModalInfo.Instance.Open(LifeLocalization.GetTranslationText("Нет места в инвентаре"), 2);
                    }
                }
                else
                {
                    PlayerModalInfo.Instance.Open(LifeLocalization.GetTranslationText("Не хватает монет для покупки"), 2);
                }
            }
        }
        
        /// <summary>
        /// Delegates to the player inventory's own coin check.
        /// </summary>
        private bool IsEnoughCoin(int price)
        {
            return PlayerInstance.Instance.PlayerInventoryNew.IsEnoughCoin(price);
        }
    }
}
