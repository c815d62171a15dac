/*
 * Drives dragging and right-clicking for one inventory slot. Starting a drag stashes the slot's
 * item and count in this component and empties the slot. A drop handler that accepts the item
 * clears the stash with RemoveSavedItem; otherwise OnEndDrag puts the stash back through
 * ResetItem. Right-click moves an equipped weapon or armor back into the player inventory and
 * undoes its stats, or hands any other slot to the inventory's quick-equip. The shared
 * selectedItem image shows the dragged icon and follows the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DraggableItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    [SerializeField]
    private Image selectedItem;

    [SerializeField]
    private Sprite emptyItem;

    [Header("Events")]
    [SerializeField]
    private Events.Event.VoidEvent onStartDragItem;

    [SerializeField]
    private Events.Event.VoidEvent onFinishDragItem;

    /// <summary>
    /// Stash holding the item and count taken out of the slot; null means nothing is waiting to be
    /// restored.
    /// </summary>
    private ItemAbstractObject savedInventoryItem;
    private int savedInventoryItemCount;
    private InventoryItem inventoryItem;

    public InventoryItem InventoryItem => inventoryItem;
    private Vector2 positionToRectTransform;
    public ItemAbstractObject SavedInventoryItem => savedInventoryItem;
    public int SavedInventoryItemCount => savedInventoryItemCount;


    public void OnPointerClick(PointerEventData eventData)
    {
        PlayerInventoryNew playerInventoryNew = PlayerInstance.Instance.PlayerInventoryNew;
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            inventoryItem = gameObject.GetComponent<InventoryItem>();
            if (inventoryItem.Item == null)
            {
                return;
            }

            savedInventoryItem = inventoryItem.Item;
            savedInventoryItemCount = inventoryItem.Count;

            // Equipment slots are told apart by which equipment component sits on the same object.
            if (gameObject.GetComponent<NewInventorySystem.EquipmentWeaponItem>() != null)
            {
                // When the inventory has no room, the item stays equipped.
                if (playerInventoryNew.IsExistEmptyOrCanStackedSlot(inventoryItem.Item))
                {
                    playerInventoryNew.AddItem(inventoryItem.Item, 0);
                    PlayerInstance.Instance.PlayerStats.RemoveDoDamage(gameObject
                        .GetComponent<NewInventorySystem.EquipmentWeaponItem>().WeaponInventoryType);
                    TooltipSystem.Hide();
                    // The stash is cleared before the slot is emptied so that no later ResetItem
                    // can put the unequipped item back.
                    RemoveSavedItem();
                    inventoryItem.Remove();
                    inventoryItem.Draw();
                    return;
                }
            }
            else if (gameObject.GetComponent<NewInventorySystem.EquipmentArmorItem>() != null)
            {
                if (playerInventoryNew.IsExistEmptyOrCanStackedSlot(inventoryItem.Item))
                {
                    playerInventoryNew.AddItem(inventoryItem.Item, 0);
                    PlayerInstance.Instance.PlayerStats.UpdateArmorStatMinus((ArmorItem)inventoryItem.Item);

                    TooltipSystem.Hide();
                    RemoveSavedItem();

                    inventoryItem.Remove();
                    inventoryItem.Draw();
                    return;
                }
            }
            else
            {
                playerInventoryNew.FastChangeEquipment(this);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        inventoryItem = gameObject.GetComponent<InventoryItem>();
        if (inventoryItem.Item == null)
        {
            return;
        }

        onStartDragItem.Raise();
        savedInventoryItem = inventoryItem.Item;
        savedInventoryItemCount = inventoryItem.Count;
        selectedItem.transform.position = eventData.position;
        selectedItem.sprite = savedInventoryItem.Icon;
        // The slot is emptied here, so until the drop is resolved the item exists only in the
        // stash.
        inventoryItem.Remove();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Converts the mouse position into the image's local space and back to world space, which
        // places the image under the pointer on a canvas seen through Camera.main.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            selectedItem.transform as RectTransform,
            Input.mousePosition,
            Camera.main,
            out positionToRectTransform
        );

        selectedItem.transform.position = selectedItem.transform.TransformPoint(positionToRectTransform);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Unity runs drop handlers before end-drag, so ResetItem restores the item only when no
        // drop target has cleared the stash.
        ResetItem();
        selectedItem.sprite = emptyItem;
        onFinishDragItem.Raise();
    }

    public void RemoveSavedItem()
    {
        savedInventoryItem = null;
        savedInventoryItemCount = 0;
    }

    public void ResetItem()
    {
        if (savedInventoryItem == null)
        {
            return;
        }

        inventoryItem.Item = savedInventoryItem;
        inventoryItem.Count = savedInventoryItemCount;
        inventoryItem.Draw();
        // Restored once, so a later drag from this slot cannot bring the item back again.
        RemoveSavedItem();
    }

    public void SwapItem(ItemAbstractObject swapItem, int count)
    {
        // Writes straight into the slot without touching the stash; callers clear the stash
        // themselves.
        inventoryItem.Item = swapItem;
        inventoryItem.Count = count;
        inventoryItem.Draw();
    }
}
