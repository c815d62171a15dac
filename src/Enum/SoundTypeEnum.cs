namespace Enum
{
    /// <summary>
    /// Sound effect id looked up in the sound library.
    /// </summary>
    public enum SoundTypeEnum
    {
        SwordAttack,
        BowAttack,
        PlayerDead,
        BombExplode,
        DynamiteExplode,
    }
}
