/*
 * Handles an item dropped onto one inventory or equipment slot, held in inventoryItem. Depending
 * on whether the target is empty and whether the dragged slot is a weapon or armor equipment slot,
 * it moves, swaps or refuses the dragged stash. It also keeps the player's damage and armor stats
 * in line with what is equipped. Accepting clears the drag stash so the source is not refilled
 * when the drag ends, and refusing calls ResetItem to put the item back.
 */
using NewInventorySystem;
using UnityEngine;
using UnityEngine.EventSystems;

public class InventoryDrop : MonoBehaviour, IDropHandler
{
    [SerializeField]
    private InventoryItem inventoryItem;

    public void OnDrop(PointerEventData eventData)
    {
        DraggableItem draggableItem = eventData.pointerDrag.GetComponent<DraggableItem>();

        if (draggableItem.InventoryItem == inventoryItem)
        {
            draggableItem.ResetItem();
            return;
        }

        bool armorDraggable = IsFromArmorEquipmentInventory(draggableItem);
        bool weaponEquipment = IsFromWeaponEquipmentInventory(draggableItem);

        // Empty target: the whole stash moves here, and if it came from an equipment slot, that
        // slot's weapon damage or armor stats are removed.
        if (inventoryItem.Item == null)
        {
            UpdateEquipment(draggableItem.SavedInventoryItem, draggableItem.SavedInventoryItemCount);

            if (weaponEquipment && draggableItem.SavedInventoryItem is WeaponItem)
            {
                PlayerInstance.Instance.PlayerStats.RemoveDoDamage(
                    draggableItem.gameObject.GetComponent<EquipmentWeaponItem>().WeaponInventoryType);
            }

            if (armorDraggable)
            {
                if (draggableItem.SavedInventoryItem is ArmorItem armorItem)
                {
                    PlayerInstance.Instance.PlayerStats.UpdateArmorStatMinus(armorItem);
                }
            }

            draggableItem.InventoryItem.Remove();
            draggableItem.RemoveSavedItem();
        }
        else
        {
            // From a weapon slot onto another weapon: the equipped weapon's damage is removed, the
            // target weapon goes into the equipment slot with count 0 and its damage is applied
            // for that slot type, and the dragged weapon lands here.
            if (weaponEquipment && inventoryItem.Item is WeaponItem)
            {
                draggableItem.InventoryItem.Remove();

                PlayerInstance.Instance.PlayerStats.RemoveDoDamage(
                    draggableItem.gameObject.GetComponent<EquipmentWeaponItem>().WeaponInventoryType);

                draggableItem.SwapItem(inventoryItem.Item, 0);
                UpdateEquipment(draggableItem.SavedInventoryItem, 0);

                PlayerInstance.Instance.PlayerStats.UpdateDoDamage(
                    draggableItem.gameObject.GetComponent<EquipmentWeaponItem>().WeaponInventoryType,
                    (WeaponItem)draggableItem.InventoryItem.Item);

                draggableItem.RemoveSavedItem();
            }
            else if (armorDraggable)
            {
                ArmorItem oldArmor = inventoryItem.Item as ArmorItem;
                // Armor is exchanged only with a piece of the same ArmorType; any other target,
                // including one that is not armor, sends the item back.
                if (oldArmor != null && oldArmor.ArmorType == ((ArmorItem)draggableItem.SavedInventoryItem).ArmorType)
                {
                    draggableItem.InventoryItem.Remove();

                    PlayerInstance.Instance.PlayerStats.UpdateArmorStatMinus(((ArmorItem)draggableItem.SavedInventoryItem));

                    draggableItem.SwapItem(inventoryItem.Item, 0);
                    UpdateEquipment(draggableItem.SavedInventoryItem, 0);

                    PlayerInstance.Instance.PlayerStats.UpdateArmorStat((ArmorItem)draggableItem.InventoryItem.Item);

                    draggableItem.RemoveSavedItem();
                }
                else
                {
                    draggableItem.ResetItem();
                }
            }
            else if (inventoryItem.Item != null && !weaponEquipment && !armorDraggable)
            {
                draggableItem.SwapItem(inventoryItem.Item, inventoryItem.Count);
                UpdateEquipment(draggableItem.SavedInventoryItem, draggableItem.SavedInventoryItemCount);
                draggableItem.RemoveSavedItem();
            }
            else
            {
                draggableItem.ResetItem();
            }
        }
    }

    private bool IsFromArmorEquipmentInventory(DraggableItem draggableItem)
    {
        return draggableItem.gameObject.TryGetComponent<NewInventorySystem.EquipmentArmorItem>(out _);
    }

    private bool IsFromWeaponEquipmentInventory(DraggableItem draggableItem)
    {
        return draggableItem.gameObject.TryGetComponent<NewInventorySystem.EquipmentWeaponItem>(out _);
    }

    private void UpdateEquipment(ItemAbstractObject item, int count)
    {
        inventoryItem.Item = item;
        inventoryItem.Count = count;
        inventoryItem.Draw();
    }
}
