using UnityEngine;

/// <summary>
/// The merchant's goods panel that MerchantInteract shows and hides. Its slots keep their items when
/// bought from, and are redrawn whenever the panel opens.
/// </summary>
public class InventoryShop : MonoBehaviour
{
    [SerializeField] private InventoryItem[] shopItems;

    private void OnEnable()
    {
        foreach (var slot in shopItems)
        {
            slot.Draw();
        }
    }
}
