/*
 * Toggles a merchant's shop panel and opens the player inventory alongside it. The inventory is
 * refreshed whenever the shop becomes visible.
 */
using UnityEngine;

public class MerchantInteract : MonoBehaviour
{
    public InventoryShop shop;

    public void Interact()
    {
        OpenShop();
        PlayerInstance.Instance.OpenInventory(true,true);
    }

    private void OpenShop()
    {
        // This toggles rather than opens, so a second interaction hides the shop.
        shop.gameObject.SetActive(!shop.gameObject.activeSelf);

        if (shop.gameObject.activeSelf)
        {
            PlayerInstance.Instance.PlayerInventoryNew.UpdateInventory();
        }
    }

    public void DeSelect()
    {
        PlayerInstance.Instance.PlayerStats.DisarmDebuff.Remove("OpenInventory");
        shop.gameObject.SetActive(false);
    }
}
