/*
 * Bow weapon asset, created from the asset menu; adds nothing to WeaponItem.
 */
using UnityEngine;

namespace NewInventorySystem
{
    [CreateAssetMenu(fileName = "New Bow Item", menuName = "Village/Items/Weapon/Bow")]
    public class BowWeaponItem : WeaponItem
    {
    }
}
