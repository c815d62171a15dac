/// <summary>
/// Armor slot an armor item fits; values come from item and slot assets.
/// </summary>
public enum ArmorTypeEnum
{
}
