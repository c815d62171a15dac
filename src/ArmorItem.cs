/*
 * Holds armor-specific data for an item asset made from the editor menu: armor, move speed, magic
 * resistance, armor type and buffs. All are set in the Inspector and exposed read-only.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Armor Item", menuName = "Village/Items/Armor")]
public class ArmorItem : DefaultItem
{
    [SerializeField] private int armor;
    [SerializeField] private float moveSpeed; 
    [SerializeField] private float magicResistence;
    [SerializeField] private ArmorTypeEnum armorType;
    [SerializeField] private ScriptableBuff[] buffs;

    public int Armor => armor;

    public float MoveSpeed => moveSpeed;

    public float MagicResistence => magicResistence;

    public ArmorTypeEnum ArmorType => armorType;

    public ScriptableBuff[] Buffs => buffs;
}
