/*
 * Drop target for a chest slot. An item dropped back onto its own slot is just reset. On an empty
 * slot, the dragged stack moves here and its source is cleared. On a filled slot, the two stacks
 * trade places.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace NewInventorySystem
{
    public class PointerDropChess: MonoBehaviour, IDropHandler 
    {
        [SerializeField] private ChestInventoryItem inventoryItem;
        public void OnDrop(PointerEventData eventData)
        {
            var pointerDraggableItem = eventData.pointerDrag.GetComponent<DraggableItem>();
            
            if (pointerDraggableItem.InventoryItem == inventoryItem)
            {
                pointerDraggableItem.ResetItem();
                return;
            }
            
            if (inventoryItem.Item == null)
            {
                // The saved item and count are copied here before RemoveSavedItem runs.
                UpdateEquipment(pointerDraggableItem.SavedInventoryItem, pointerDraggableItem.SavedInventoryItemCount);
                pointerDraggableItem.InventoryItem.Remove();
                pointerDraggableItem.RemoveSavedItem();
            } 
            else if (inventoryItem.Item != null)
            {
                // SwapItem must run before UpdateEquipment, since it reads this slot's item and
                // count, which UpdateEquipment then overwrites with the dragged stack.
                pointerDraggableItem.SwapItem(inventoryItem.Item, inventoryItem.Count);
                UpdateEquipment(pointerDraggableItem.SavedInventoryItem, pointerDraggableItem.SavedInventoryItemCount);
                pointerDraggableItem.RemoveSavedItem();
            }
            else
            {
                pointerDraggableItem.ResetItem();
            }
        }
        private void UpdateEquipment(ItemAbstractObject item, int count)
        {
            inventoryItem.Item = item;
            inventoryItem.Count = count;
            inventoryItem.Draw();
        }
    }
}
