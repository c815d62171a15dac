/*
 * A one-time pickup: the first interaction adds the configured item and count to the player
 * inventory. After that, interaction is no longer allowed.
 */
using UnityEngine;


public class StorageInteract : Interactable.InteractableWithIconBox
{
    [SerializeField]private ItemAbstractObject item;
    [SerializeField] private int count;

    [SerializeField]private bool isItemExist = true;

    public override void Interact()
    {
        if(isItemExist)
        {
            PlayerInstance.Instance.PlayerInventoryNew.AddItem(item, count);
        }
        isItemExist = false;
    }

    public override bool IsInteractionAllowed()
    {
        return isItemExist;
    }
}
