/*
 * Base weapon asset holding a weapon type and a DoDamage reference, both set in the inspector and
 * exposed read-only.
 */
using Enum;
using UnityEngine;

namespace NewInventorySystem
{
    public abstract class WeaponItem : ItemAbstractObject
    {
        [SerializeField] private WeaponTypeEnum weaponType;
        [SerializeField] private DoDamage doDamage;
        public WeaponTypeEnum WeaponType => weaponType;
        public DoDamage DoDamage => doDamage;
    }
}
