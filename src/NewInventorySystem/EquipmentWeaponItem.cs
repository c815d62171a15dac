/*
 * Weapon equipment slot that accepts any dropped WeaponItem; the slot's weaponInventoryType
 * selects which damage entry is changed. When the weapon comes from another weapon slot, that
 * slot's damage is removed. The item is then taken off its source, any weapon already here is sent
 * back to the source slot, and the new weapon is placed here. Damage for this slot is registered,
 * and onChangeWeaponEvent raised, only when that event is assigned.
 */
using Enum;
using Events;
using UnityEngine;
using UnityEngine.EventSystems;

namespace NewInventorySystem
{
    public class EquipmentWeaponItem:MonoBehaviour, IDropHandler
    {
        [SerializeField] private InventoryItem inventoryItem;
        [SerializeField] private WeaponInventoryType weaponInventoryType;
        [SerializeField] private Events.Event.VoidEvent onChangeWeaponEvent;
        /// <summary>
        /// Read by another weapon slot when a drag starts from this one, so that slot can update
        /// this slot's damage entry.
        /// </summary>
        public WeaponInventoryType WeaponInventoryType => weaponInventoryType;
        public void OnDrop(PointerEventData eventData)
        {
            var pointerDraggableItem = eventData.pointerDrag.GetComponent<DraggableItem>();
            SwapItem(pointerDraggableItem);
            pointerDraggableItem.ResetItem();
        }
        public void SwapItem(DraggableItem draggableItem)
        {

            if (draggableItem.SavedInventoryItem is WeaponItem)
            {

                if (draggableItem.gameObject.TryGetComponent<EquipmentWeaponItem>(out var equipmentWeaponItem))
                {
                    PlayerInstance.Instance.PlayerStats.RemoveDoDamage(equipmentWeaponItem.WeaponInventoryType);
                }
                
                draggableItem.InventoryItem.Remove();

                if (inventoryItem.Item != null)
                {
                    PlayerInstance.Instance.PlayerStats.RemoveDoDamage(weaponInventoryType);

                    draggableItem.SwapItem(inventoryItem.Item, 0);

                    // When the displaced weapon lands in another weapon slot, its damage is
                    // registered under that slot's type.
                    if (draggableItem.gameObject.TryGetComponent<EquipmentWeaponItem>(out var weaponItem))
                    {
                        PlayerInstance.Instance.PlayerStats.UpdateDoDamage(weaponItem.WeaponInventoryType, (WeaponItem)inventoryItem.Item);
                    }
                }
                UpdateEquipment(draggableItem.SavedInventoryItem);
                // After UpdateEquipment, inventoryItem.Item is the newly dropped weapon.
                if (inventoryItem.Item != null && onChangeWeaponEvent != null)
                {
                    PlayerInstance.Instance.PlayerStats.UpdateDoDamage(weaponInventoryType, (WeaponItem)inventoryItem.Item);

                    onChangeWeaponEvent.Raise();
                }
                draggableItem.RemoveSavedItem();
            }
        }
        private void UpdateEquipment(ItemAbstractObject weaponItem)
        {
            inventoryItem.Item = weaponItem;
            inventoryItem.Count = 0;
            inventoryItem.Draw();
        }
    }
}
