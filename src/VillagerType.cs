/// <summary>
/// Identity of a villager or companion; keys dialogues, quest marks and NPC stages.
/// </summary>
public enum VillagerType
{
    InnKeeper,
    Blacksmith,
    Bard,
    MageRed,
    RoyalGuard,
    RoyalGuardHelper,
    RoyalGuardDealer,
    RoyalMage,
    Fisherman,
    Priestess,
    VillagerFemale,
    Dwarf,
    BanditTaunt,
    BanditGiant,
    BanditArcher,
    BanditSlingshot,
}
