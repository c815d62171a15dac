namespace Enum
{
    /// <summary>
    /// Attribute a skill point is spent on.
    /// </summary>
    public enum SkillPointType
    {
        Strength,
        Agility,
        Vitality,
        Intellect,
        Wisdom,
        Precision,
    }
}
