/// <summary>
/// Story stage of a villager that selects its dialogue; Nofing means no special stage.
/// </summary>
public enum NPCStage
{
    Nofing,
    AfterTutorialPrologue,
    RoyalGuardPrisonerFirst,
    RoyalGuardPrisonerFirstWaitPlayer,
    RoyalGuardPrisonerFirstFind,
    RoyalGuardPrisonerFirstDefeat,
    BlacksmithShowOrderTable,
    BlacksmithCommingToBoard,
    BlacksmithWithBoard,
    BanditTauntNeedHelp,
    BanditTauntCommingForest,
    BanditTauntBattleEnd,
    BanditTauntAfterQuest,
    BardWaitGitare,
    BardFoundGuitar,
    BardNeedMuse,
    BardFindMuse,
    MageWait,
    FirstActReady,
    FirstAct,
    FirstActComplete,
    DwarfFirstMeet,
    PriestessComing,
}
