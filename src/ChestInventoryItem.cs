/*
 * An inventory item that also holds a settable reference to a ChestInteract.
 */
using UnityEngine;

public class ChestInventoryItem : InventoryItem
{
    [SerializeField] private ChestInteract chest;

    public ChestInteract Chest
    {
        get => chest;
        set => chest = value;
    }
}
