/// <summary>
/// State of the dice mini-game.
/// </summary>
public enum BattleState
{
    Start,
    Playerturn,
    Enemyturn,
    Won,
    Lost,
    Draw,
    Nomoney,
}
