/// <summary>
/// Travel destination and spawn point; TravellingPanel loads the scene named after the value.
/// </summary>
public enum JourneyType
{
    Village,
    House,
    Church,
    Hospital,
    Dungeon,
    Forest,
    ForestBottom,
    ForestNearDungeon,
    TrainingZone,
    DruidGrove,
    NewGame,
    Dead,
    Tutorial,
    Regular,
}
