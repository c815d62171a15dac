/*
 * Base item asset for potions, adding only a serialized potion type.
 */
using Enum;
using UnityEngine;

namespace NewInventorySystem
{
    public abstract class AbstractPotionItem : ItemAbstractObject
    {
        [SerializeField] private PotionTypeEnum potionType;
    }
}
