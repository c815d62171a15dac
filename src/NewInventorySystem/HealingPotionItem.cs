/*
 * Healing potion asset with a health amount, a healing potion subtype and a buff asset exposed as
 * PotionSickness; it only stores values for other code to read.
 */
using Enum;
using UnityEngine;

namespace NewInventorySystem
{
    [CreateAssetMenu(fileName = "New Healing Item", menuName = "Village/Items/Potion/Healing")]
    public class HealingPotionItem : AbstractPotionItem
    {
        [SerializeField] private int health;
        [SerializeField] private HealingPotionTypeEnum healingPotionTypeEnum;
        [SerializeField] private ScriptableBuff potionSickness;
        public int Health => health;
        public HealingPotionTypeEnum HealingPotionTypeEnum => healingPotionTypeEnum;

        public ScriptableBuff PotionSickness => potionSickness;

    }
}
