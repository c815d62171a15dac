/*
 * Magic weapon asset, created from the asset menu; adds nothing to WeaponItem.
 */
using UnityEngine;

namespace NewInventorySystem
{
    [CreateAssetMenu(fileName = "New Magic Item", menuName = "Village/Items/Weapon/Magic")]
    public class MagicWeaponItem : WeaponItem
    {
    }
}
