/*
 * Shows the icon of the player's current main weapon. UpdateMainWeapon reads the active weapon
 * type from PlayerAttack, and SetMainWeapon maps it to the matching inventory slot's icon sprite.
 */
using Enum;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatusBar : MonoBehaviour
{
    [SerializeField] private Sprite emptyWeapon;

    public Image mainWeaponUI;

    public void SetMainWeapon(WeaponInventoryType weaponType)
    {
        switch (weaponType)
        {
            // Empty, and any value not listed, falls back to the emptyWeapon sprite.
            case WeaponInventoryType.Empty:
            default:
                mainWeaponUI.sprite = emptyWeapon;
                break;
            case WeaponInventoryType.Primary:
                mainWeaponUI.sprite = PlayerInstance.Instance.PlayerInventoryNew.PrimarySlot.IconItem.sprite;
                break;
            case WeaponInventoryType.Secondary:
                mainWeaponUI.sprite = PlayerInstance.Instance.PlayerInventoryNew.SecondarySlot.IconItem.sprite;
                break;
        }
    }


    public void UpdateMainWeapon()
    {
        SetMainWeapon(PlayerInstance.Instance.PlayerAttack.CurrentWeaponType);
    }
}
