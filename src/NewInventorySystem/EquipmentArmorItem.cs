/*
 * Equipment slot for one armor type. A dropped item is accepted only when it is an ArmorItem whose
 * ArmorType matches the slot. The item is then taken from its source, and any armor already worn
 * here goes back to the dragged item's slot. Player armor stats are subtracted and added so that
 * only the newly worn piece counts. OnDrop resets the dragged item whatever happened.
 */
using Enum;
using UnityEngine;
using UnityEngine.EventSystems;

namespace NewInventorySystem
{
    public class EquipmentArmorItem:MonoBehaviour, IDropHandler
    {
        [SerializeField] private InventoryItem inventoryItem;
        [SerializeField] private ArmorTypeEnum armorType;
        public void OnDrop(PointerEventData eventData)
        {
            var pointerDraggableItem = eventData.pointerDrag.GetComponent<DraggableItem>();
            SwapItem(pointerDraggableItem);
            pointerDraggableItem.ResetItem();
        }
        public void SwapItem(DraggableItem draggableItem)
        {
            if (draggableItem.SavedInventoryItem is ArmorItem &&
                armorType == ((ArmorItem)draggableItem.SavedInventoryItem).ArmorType)
            {
                draggableItem.InventoryItem.Remove();

                // Armor dragged from an armor slot (this one included) loses its stats before it
                // is worn again.
                if (draggableItem.TryGetComponent<EquipmentArmorItem>(out _))
                {
                    PlayerInstance.Instance.PlayerStats.UpdateArmorStatMinus((ArmorItem)draggableItem.SavedInventoryItem);
                }

                // An occupied slot has its armor's stats removed, and its item is handed back to
                // the drag source with a count of 0.
                if (inventoryItem.Item != null)
                {
                    PlayerInstance.Instance.PlayerStats.UpdateArmorStatMinus((ArmorItem)inventoryItem.Item);
                    draggableItem.SwapItem(inventoryItem.Item, 0);
                }

                UpdateEquipment(draggableItem.SavedInventoryItem);
                PlayerInstance.Instance.PlayerStats.UpdateArmorStat((ArmorItem)draggableItem.SavedInventoryItem);
                draggableItem.RemoveSavedItem();
            }
        }
        private void UpdateEquipment(ItemAbstractObject armorItem)
        {
            inventoryItem.Item = armorItem;
            // Equipped pieces are kept with a count of 0.
            inventoryItem.Count = 0;
            inventoryItem.Draw();
        }
    }
}
