namespace Enum
{
    /// <summary>
    /// State of the high-card mini-game.
    /// </summary>
    public enum BattleStateEnum
    {
        Start,
        PlayerTurn,
        EnemyTurn,
        Won,
        Lost,
        NoMoney,
    }
}
