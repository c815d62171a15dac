/*
 * Shows a tooltip while the pointer is over this UI element and hides it when the pointer leaves.
 * Depending on tooltipTypeEnum it reads an inventory item's stats and text, a buff's text, or the
 * header and content set in the inspector, localizes the text and passes it to TooltipSystem. The
 * entered object is stored as TooltipSystem's selected object on entry and cleared on exit.
 */
using Enum;
using UnityEngine;
using UnityEngine.EventSystems;
using NewInventorySystem;

public class TooltipPointer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private TooltipTypeEnum tooltipTypeEnum;
    
    public string header;
    [Multiline()]
    public string content;
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        // pointerEnter is the object under the pointer that got the event; the item and buff
        // lookups below read components from it.
        TooltipSystem.Instance.selectedObject = eventData.pointerEnter;

        switch (tooltipTypeEnum)
        {
            case TooltipTypeEnum.InventoryItem:
            {
                InventoryItemTooltip(eventData);
                
                break;
            }
            case TooltipTypeEnum.Buff:
            {
                BuffTooltip(eventData);
                
                break;
            }
            case TooltipTypeEnum.SimpleDescription:
            // SimpleDescription and any other type show the inspector text.
            default:
            {
                TooltipSystem.Show(LifeLocalization.GetTranslationText(content),
                    LifeLocalization.GetTranslationText(header));
                break;
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipSystem.Instance.selectedObject = null;
        TooltipSystem.Hide();
    }

    /// <summary>
    /// With no InventoryItem on the entered object, or an empty item, nothing is shown, though the
    /// selected object is already set.
    /// </summary>
    private void InventoryItemTooltip(PointerEventData eventData)
    {
        if (eventData.pointerEnter.TryGetComponent<InventoryItem>(out var item))
        {
            if (item.Item == null)
                return;
                            
            // Stats are added before Show; item types not listed here show only their name and
            // description.
            switch (item.Item)
            {
                case ArmorItem armorItem:
                {
                    TooltipSystem.SetStats(TooltipDataTypeEnum.Armor, armorItem.Armor, false, false);
                    TooltipSystem.SetStats(TooltipDataTypeEnum.MoveSpeed, armorItem.MoveSpeed, false, false);
                    // Magic resistance is a fraction shown as a percent; with isPositive false,
                    // negative values show red.
                    TooltipSystem.SetStats(TooltipDataTypeEnum.MagicResistence, armorItem.MagicResistence, true, false);
                    break;
                }
                case WeaponItem weaponItem:
                {
                    TooltipSystem.SetStats(TooltipDataTypeEnum.Damage, weaponItem.DoDamage.BaseDamage, false, false);
                    // isPositive is true for attack speed, so a negative value is shown green.
                    TooltipSystem.SetStats(TooltipDataTypeEnum.AttackSpeed, weaponItem.DoDamage.AttackSpeed, false, true);
                    break;
                }
                case HealingPotionItem healingPotionItem:
                {
                    TooltipSystem.SetStats(TooltipDataTypeEnum.Health, healingPotionItem.Health, false, false);
                    break;
                }
            }

            // The item name is used as the header and its description as the content.
            TooltipSystem.Show(LifeLocalization.GetTranslationText(item.Item.Description), LifeLocalization.GetTranslationText(item.Item.Name));
        }
    }

    private void BuffTooltip(PointerEventData eventData)
    {
        // Buffs show only text, with no stat rows.
        if (eventData.pointerEnter.TryGetComponent<BuffView>(out var buff))
        {
            TooltipSystem.Show(LifeLocalization.GetTranslationText(buff.Buff.Description),
                LifeLocalization.GetTranslationText(buff.Buff.Name));
        }
    }
}
