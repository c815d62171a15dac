using System.Collections.Generic;
using System.Linq;
using Enum;
using NewInventorySystem;
using UnityEngine;

/// <summary>
/// The player's bag, weapon and armor slots and coin purse. Stackable items join a slot holding the
/// same item, anything else takes the first empty slot.
/// </summary>
public class PlayerInventoryNew : MonoBehaviour
{
    [Header("Сумка")]
    [SerializeField] private InventoryItem[] inventoryItems;

    [Header("Снаряжение")]
    [SerializeField] private InventoryItem primarySlot;
    [SerializeField] private InventoryItem secondarySlot;
    [SerializeField] private EquipmentArmorItem[] armorSlots;

    [Header("Монеты")]
    [SerializeField] private int currentCoin;
    [SerializeField] private PlayerStatsUI playerStatsUI;

    public InventoryItem PrimarySlot => primarySlot;
    public InventoryItem SecondarySlot => secondarySlot;
    public int CurrentCoin => currentCoin;

    /// <summary>
    /// Bag, weapon and armor slots in a fixed order; the save writes and reads them in this order.
    /// </summary>
    public IEnumerable<InventoryItem> AllSlots => inventoryItems.Append(primarySlot).Append(secondarySlot)
        .Concat(armorSlots.Select(armorSlot => armorSlot.GetComponent<InventoryItem>()));

    public void AddCoin(int coin)
    {
        currentCoin += coin;
        playerStatsUI.UpdateCoin();
    }

    /// <summary>
    /// Spends coins; callers check IsEnoughCoin first where it matters.
    /// </summary>
    public void GetCoin(int coin)
    {
        currentCoin -= coin;
        playerStatsUI.UpdateCoin();
    }

    public bool IsEnoughCoin(int coin)
    {
        return currentCoin >= coin;
    }

    /// <summary>
    /// Returns false and changes nothing when there is no room. Equipment and single items come with
    /// count 0, which the slot shows without a number.
    /// </summary>
    public bool AddItem(ItemAbstractObject item, int count)
    {
        var slot = FindSlot(item);
        if (slot == null)
        {
            return false;
        }

        if (slot.Item == item)
        {
            slot.Count += count;
        }
        else
        {
            slot.Item = item;
            slot.Count = count;
        }

        slot.Draw();
        ItemPopupManager.Instance.AddItem(item, count);
        return true;
    }

    /// <summary>
    /// Takes count from the first slot holding an item with the same GuidItem; the slot empties when
    /// nothing is left (count 0 removes a single item).
    /// </summary>
    public void RemoveItem(ItemAbstractObject item, int count)
    {
        foreach (var slot in inventoryItems)
        {
            if (slot.Item != null && slot.Item.GuidItem == item.GuidItem)
            {
                slot.Count -= count;
                if (slot.Count <= 0)
                {
                    slot.Remove();
                }

                slot.Draw();
                return;
            }
        }
    }

    public bool IsExistItemByGuid(ItemAbstractObject item)
    {
        foreach (var slot in inventoryItems)
        {
            if (slot.Item != null && slot.Item.GuidItem == item.GuidItem)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsExistEmptyOrCanStackedSlot(ItemAbstractObject item)
    {
        return FindSlot(item) != null;
    }

    public void UpdateInventory()
    {
        foreach (var slot in inventoryItems)
        {
            slot.Draw();
        }
    }

    /// <summary>
    /// Right click on a bag slot: a weapon goes to the first free weapon slot, armor to the slot of its
    /// type (the worn one comes back to the bag), a healing potion is drunk unless potion sickness
    /// forbids healing. Anything else stays where it is.
    /// </summary>
    public void FastChangeEquipment(DraggableItem draggableItem)
    {
        switch (draggableItem.SavedInventoryItem)
        {
            case WeaponItem weaponItem:
                EquipWeapon(draggableItem, weaponItem);
                break;
            case ArmorItem _:
                // Only the slot of the matching armor type takes it; SwapItem ignores the others.
                foreach (var armorSlot in armorSlots)
                {
                    armorSlot.SwapItem(draggableItem);
                }
                break;
            case HealingPotionItem healingPotionItem:
                DrinkPotion(draggableItem, healingPotionItem);
                break;
        }
    }

    private InventoryItem FindSlot(ItemAbstractObject item)
    {
        if (item.IsStacked)
        {
            foreach (var slot in inventoryItems)
            {
                if (slot.Item == item)
                {
                    return slot;
                }
            }
        }

        foreach (var slot in inventoryItems)
        {
            if (slot.Item == null)
            {
                return slot;
            }
        }

        return null;
    }

    private void EquipWeapon(DraggableItem draggableItem, WeaponItem weaponItem)
    {
        var slot = primarySlot.Item == null ? primarySlot : secondarySlot.Item == null ? secondarySlot : null;
        if (slot == null)
        {
            return;
        }

        // The slot is drawn before the damage update, because the weapon change event makes the HUD copy
        // its icon.
        slot.Item = weaponItem;
        slot.Count = 0;
        slot.Draw();
        draggableItem.InventoryItem.Remove();
        draggableItem.RemoveSavedItem();
        PlayerInstance.Instance.PlayerStats.UpdateDoDamage(
            slot == primarySlot ? WeaponInventoryType.Primary : WeaponInventoryType.Secondary, weaponItem);
    }

    private void DrinkPotion(DraggableItem draggableItem, HealingPotionItem healingPotionItem)
    {
        var player = PlayerInstance.Instance;
        if (!player.IsHeal)
        {
            return;
        }

        player.PlayerDamage.Heal(healingPotionItem.Health);
        player.BuffableEntity.AddBuff(healingPotionItem.PotionSickness.InitializeBuff(player.gameObject));

        var slot = draggableItem.InventoryItem;
        slot.Count--;
        if (slot.Count <= 0)
        {
            slot.Remove();
        }

        slot.Draw();
        draggableItem.RemoveSavedItem();
    }
}
