/*
 * Opens a chest panel beside the player's inventory on interaction and closes both when the
 * interaction ends. The chest slots are redrawn each time it opens.
 */
using Interactable;
using UnityEngine;

public class ChestInteract : InteractableWithIconBox
{
    [SerializeField] private Canvas canvas;
    [SerializeField] private GameObject chestPanel;
    [SerializeField] private ChestInventoryItem[] inventoryItems;
    
    public override void Interact()
    {
        UpdateInventory();
        chestPanel.SetActive(true);
        PlayerInstance.Instance.OpenInventory(true, true);
    }

    public override void EndInteract()
    {
        base.EndInteract();
        PlayerInstance.Instance.OpenInventory(false, true);
        chestPanel.SetActive(false);
    }

    private void UpdateInventory()
    {
        // Slots whose Item is null are not drawn and are left as they are.
        foreach (var slot in inventoryItems)
        {
            if (slot.Item != null)
            {
                slot.Draw();
            }
        }
    }

    public override bool IsInteractionAllowed()
    {
        // Reports false in every case.
        return false;
    }
}
