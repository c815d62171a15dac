/*
 * Sword weapon asset, created from the asset menu; adds nothing to WeaponItem.
 */
using UnityEngine;

namespace NewInventorySystem
{
    [CreateAssetMenu(fileName = "New Sword Item", menuName = "Village/Items/Weapon/Sword")]
    public class SwordWeaponItem : WeaponItem
    {
    }
}
