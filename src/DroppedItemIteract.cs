/*
 * Lets the player pick up a dropped item stack: if the inventory has an empty or stackable slot,
 * it adds the items, raises the optional event and hides itself; otherwise it shows a no-space
 * message.
 */
using Events;
using UnityEngine;
public class DroppedItemIteract : Interactable.InteractableWithIconBox
{
    [SerializeField]
    ItemAbstractObject item;

    [SerializeField]
    int count;

    bool isActive = true;
    [Tooltip("Сюда передавать событие, если нужно какое-то действие с предметом после подбора")]
    [SerializeField]
    Events.Event.VoidEvent onPickedItem;
    #region Override
    public override void Interact()
    {
        PlayerInventoryNew playerInventory = PlayerInstance.Instance.PlayerInventoryNew;
        if (playerInventory.IsExistEmptyOrCanStackedSlot(item))
        {
            playerInventory.AddItem(item, count);
            if (onPickedItem != null)
                onPickedItem.Raise();
            // Once this is cleared, IsInteractionAllowed reports false, so this pickup no longer
            // counts as interactable.
            isActive = false;
            gameObject.SetActive(false);
        }
        else
            PlayerModalInfo.Instance.Open("Не места в инвентаре", 2f);
    }
    public override bool IsInteractionAllowed()
    {
        return isActive;
    }
    #endregion
}
