/*
 * Drives the main menu buttons and the save/load round trip through ES3, starting each time from a
 * reset world. Menu registers empty Tutorial and Village scenes and a MainMenu scene whose buttons
 * call UserMainMenu, then loads MainMenu. It first writes a value to the save path when a save
 * should already exist. Launch builds managers, a DataBase with one haste buff, and the hero.
 * Relaunch keeps Application.persistentDataPath across World.Reset, so the second launch reads the
 * file the first one wrote. Host.Quit marks the point where the game would write its save.
 */
using System.Linq;
using Element;
using Enum;
using SaveSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// Set each time Menu builds the MainMenu scene, so a test uses the buttons from its own Menu
    /// call.
    /// </summary>
    static Button newGame, cont, exit;

    static void Menu(bool saved)
    {
        World.Reset();
        // Any value written to the save path creates the file, which is enough for the menu to
        // treat a save as present.
        if (saved) ES3.Save("any", 1, KeyDataEnum.SavePath);
        Host.RegisterScene("Tutorial", () => { });
        Host.RegisterScene("Village", () => { });
        Host.RegisterScene("MainMenu", () =>
        {
            World.Wire(new GameObject("SceneTransition", typeof(CanvasGroup), typeof(SceneTransition)));
            var menu = new GameObject("Menu", typeof(UserMainMenu)).GetComponent<UserMainMenu>();
            Button B(string name, UnityAction click)
            {
                var b = Host.Child(menu.gameObject, name, typeof(RectTransform), typeof(Button)).GetComponent<Button>();
                b.onClick.AddListener(click);
                return b;
            }
            newGame = B("NewGame", menu.NewGame);
            cont = B("Continue", menu.Continue);
            // Continue starts disabled, and the menu receives it through continueButton so it can
            // enable it when a save exists.
            cont.interactable = false;
            Host.Set(menu, "continueButton", cont);
            exit = B("Exit", menu.Exit);
        });
        SceneManager.LoadScene("MainMenu");
        Host.Frame();
    }

    static void Click(Button b)
    {
        EventSystem.Click(b.gameObject, PointerEventData.InputButton.Left);
        // 120 frames give the click time to run any scene transition before the test reads the
        // active scene.
        Host.RunFrames(120);
    }

    static string Scene => SceneManager.GetActiveScene().name;

    [Theory]
    [InlineData(false, "MainMenu")]
    [InlineData(true, "Village")]
    public void MainMenu_ContinueOnlyWithSave_GoesToVillage(bool saved, string scene)
    {
        Menu(saved);
        // Without a save, Continue is not interactable and the click leaves the menu loaded; with
        // a save it loads Village.
        Assert.Equal(saved, cont.interactable);
        Click(cont);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void MainMenu_NewGameDeletesSaveAndStartsTutorial()
    {
        Menu(true);
        Click(newGame);
        Assert.Equal("Tutorial", Scene);
        // New game deletes the save file as well as loading Tutorial.
        Assert.False(ES3.FileExists(KeyDataEnum.SavePath));
    }

    [Fact]
    public void MainMenu_ExitRecordsFeedbackAddressThenQuits()
    {
        Menu(false);
        Click(exit);
        // Exactly one URL is opened before the quit request.
        Assert.Contains("forms.gle", Assert.Single(Host.OpenedUrls));
        Assert.True(Host.QuitRequested);
    }

    static PlayerInstance Launch()
    {
        PlayerInstance hero = null;
        Host.Build(() =>
        {
            // The stage is NewGame. The sword and a stackable herb are passed to the managers, so
            // DataBase can return them by guid after a relaunch.
            World.Managers(GameStage.NewGame, World.Sword(), World.Asset<DefaultItem>(("guidItem", "herb"), ("isStacked", true)));
            // The haste buff is registered by guid with 10 s and +0.5 speed, so a saved active
            // buff can be rebuilt on load.
            Host.Set(GameObject.Find("DataBase").GetComponent<DataBase>(), "allBuffs",
                new[] { World.Asset<ScriptableSpeedBuff>(("guidItem", "haste"), ("duration", 10f), ("speedIncrease", 0.5f)) });
            hero = World.Hero();
        });
        Host.Frame();
        return hero;
    }

    /// <summary>A fresh start on the same machine (same save folder).</summary>
    static PlayerInstance Relaunch()
    {
        // World.Reset clears the data path, so the value is read first and put back to reach the
        // same save file.
        var path = Application.persistentDataPath;
        World.Reset();
        Application.persistentDataPath = path;
        return Launch();
    }

    [Fact]
    public void SaveAndLoad_ProgressAndPlayerSurviveQuitAndRestart()
    {
        World.Reset();
        var hero = Launch();
        var gs = GameSettings.Instance;
        // Each flag set here must come back after the relaunch as the stage, NPC and quest states
        // checked below.
        gs.TutorialPrologueEnd(false);
        gs.FirstPrisonerDefeat();
        gs.FoundGuitar();
        hero.PlayerStats.UpgradeAbilityPoint(SkillPointType.Strength);
        hero.PlayerQuest.AddQuest(new Quest { enemyType = EnemyTypeEnum.Spider, needKill = 3, rewardCoins = 30, rewardExp = 40 });
        hero.PlayerQuest.UpdateQuests(new EnemyEntity(EnemyTypeEnum.Spider));
        hero.BuffableEntity.AddBuff(DataBase.Instance.GetBuffByGuid("haste").InitializeBuff(hero.gameObject));
        hero.PlayerInventoryNew.AddItem(DataBase.Instance.GetItemByGuid("herb"), 5);
        World.Equip(hero, (NewInventorySystem.WeaponItem)DataBase.Instance.GetItemByGuid("sword-10"));
        // 240 frames make four seconds, which leaves the haste with 6 s to run when the game
        // quits.
        Host.RunFrames(240);

        Host.Quit();
        hero = Relaunch();
        gs = GameSettings.Instance;
        Assert.Equal(GameStage.TutorialPrologueEnd, gs.GameStage);
        Assert.Equal(NPCStage.BlacksmithShowOrderTable, gs.GetActualNpcStage(VillagerType.Blacksmith));
        Assert.Equal(QuestMarkEnum.QuestEmpty, gs.GetVillageQuestStageByVillagerType(VillagerType.RoyalGuard).QuestMarkType);
        Assert.True(gs.IsVillagerActive(VillagerType.RoyalGuard));
        Assert.True(gs.IsTaskCompleted(CompletedTaskEnum.DefeatFirstPrisoner));

        var stats = hero.PlayerStats;
        // After the relaunch the stats, the quest with its one spider kill, the five herbs, the
        // equipped sword, the primary weapon and 150 coins all read back as stored.
        Assert.Equal((2, 1, 1, 400), (stats.Level, stats.FreeSkillPoints, stats.StrengthPoints, stats.CurrentExperience));
        var quest = Assert.Single(hero.PlayerQuest.Quests);
        Assert.Equal((EnemyTypeEnum.Spider, 1, 3, 30, 40), (quest.enemyType, quest.currentKill, quest.needKill, quest.rewardCoins, quest.rewardExp));
        var bag = hero.PlayerInventoryNew.AllSlots.First();
        Assert.Equal(("herb", "5"), (bag.Item.GuidItem, bag.CountItem.text));
        Assert.Equal("sword-10", hero.PlayerInventoryNew.PrimarySlot.Item.GuidItem);
        Assert.Equal(WeaponInventoryType.Primary, hero.PlayerAttack.CurrentWeaponType);
        Assert.Equal(150, hero.PlayerInventoryNew.CurrentCoin);

        // The haste had 6 of its 10 s left; the bard's delayed update comes back 10 s after start.
        Assert.Equal(4.5f, stats.CurrentMoveSpeed(), 3);
        // 330 frames is 5.5 s, still inside the 6 s left on the haste, so speed stays 4.5. 60 more
        // frames pass the end, and speed falls back to 3.
        Host.RunFrames(330);
        Assert.Equal(4.5f, stats.CurrentMoveSpeed(), 3);
        Assert.Equal(NPCStage.Nofing, gs.GetActualNpcStage(VillagerType.Bard));
        Host.RunFrames(60);
        Assert.Equal(3f, stats.CurrentMoveSpeed(), 3);
        // After a total of 630 frames (10.5 s) the bard has moved from Nofing to BardNeedMuse with
        // a ready side quest. Any warning or error log fails the test.
        Host.RunFrames(240);
        Assert.Equal(NPCStage.BardNeedMuse, gs.GetActualNpcStage(VillagerType.Bard));
        Assert.Equal(QuestMarkEnum.SideQuestReady, gs.GetVillageQuestStageByVillagerType(VillagerType.Bard).QuestMarkType);
        Assert.DoesNotContain(Host.Logs, l => l.type != LogType.Log);
    }

    [Fact]
    public void SaveAndLoad_NothingIsSavedDuringTheTutorial()
    {
        World.Reset();
        var hero = Launch();
        hero.PlayerInventoryNew.AddCoin(10);
        // At the NewGame stage quitting writes no file, even with coins changed.
        Host.Quit();
        Assert.False(ES3.FileExists(KeyDataEnum.SavePath));
    }

    [Theory]
    [InlineData(1, 4)]
    [InlineData(2, 1)]
    public void SaveAndLoad_Version1SaveRebuildsSkillPoints(int version, int freePoints)
    {
        World.Reset();
        var hero = Launch();
        GameSettings.Instance.TutorialPrologueEnd(false);
        hero.PlayerStats.TakeExperience(100);
        hero.PlayerStats.UpgradeAbilityPoint(SkillPointType.Vitality);
        Host.Quit();
        // The save version is overwritten after the quit, so the relaunch loads the same data
        // under the chosen version.
        ES3.Save(KeyDataEnum.SaveVersionKey, version, KeyDataEnum.SavePath);

        hero = Relaunch();
        // Vitality holds 1 spent point over its base of 5 in both rows. Version 2 keeps the 1
        // saved free point, and version 1 rebuilds the free points to 4.
        Assert.Equal((2, 1, freePoints), (hero.PlayerStats.Level, hero.PlayerStats.VitalityPoints - 5, hero.PlayerStats.FreeSkillPoints));
    }
}
