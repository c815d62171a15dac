/*
 * Plays the hero, HUD and casino tables through the scripted Unity host, and checks what the
 * player sees and owns. Play rebuilds a world for each test: managers for the chosen stage, then
 * the hero, then an optional setup callback, all inside one build. One frame then runs, and only
 * after that are the starting coins added. Table wraps each casino game in a CasinoType so that
 * Interact opens it. It returns either the game's own startButton or a new Button on turnBtn,
 * wired to the callback the test supplies. Cards, dice and popups are read back through sprite
 * names and TMP texts, since the UI shows only those.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Attack.Friendly;
using Enum;
using Events.Event;
using NewInventorySystem;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

namespace Tests;

public class PlayerTests
{
    /// <summary>
    /// Calls World.Reset first, so no state from an earlier test reaches this one. Coins are added
    /// after the first frame because the inventory is reached through the built hero; a value of 0
    /// or less adds nothing.
    /// </summary>
    internal static PlayerInstance Play(int coins = 0, GameStage stage = GameStage.FirstAct, Action<PlayerInstance> build = null)
    {
        World.Reset();
        PlayerInstance hero = null;
        Host.Build(() =>
        {
            World.Managers(stage);
            hero = World.Hero();
            build?.Invoke(hero);
        });
        Host.Frame();
        if (coins > 0) hero.PlayerInventoryNew.AddCoin(coins);
        return hero;
    }

    /// <summary>
    /// Reads a TMP_Text held in a private field by name, so a renamed field breaks every HUD
    /// assertion that uses it.
    /// </summary>
    internal static string Text(object o, string field) => Host.Get<TMP_Text>(o, field).text;
    internal static PlayerStatsUI Hud(PlayerInstance h) => h.GetComponentInChildren<PlayerStatsUI>();
    internal static void Click(Component c, PointerEventData.InputButton b = PointerEventData.InputButton.Left) => EventSystem.Click(c.gameObject, b);

    /// <summary>
    /// Aims the mouse at the component's screen position and runs a frame so that hover handlers
    /// see the new pointer.
    /// </summary>
    internal static void Hover(Component c)
    {
        Host.MoveMouse(Camera.main.WorldToScreenPoint(c.transform.position));
        Host.Frame();
    }

    /// <summary>
    /// A 0.2 radius circle collider is added before the component so anything it looks up while
    /// being wired already finds a collider.
    /// </summary>
    internal static T Place<T>(Vector2 at, params (string, object)[] fields) where T : Component
    {
        T c = null;
        Host.Build(() =>
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.position = at;
            World.Add<CircleCollider2D>(go).radius = 0.2f;
            c = World.Add<T>(go, fields);
            World.Wire(go);
        });
        return c;
    }

    /// <summary>
    /// Collects the text of every active popup under the popup manager, which lets a test find a
    /// damage number without knowing the popup order.
    /// </summary>
    internal static IEnumerable<string> Popups() => World.Tree(DamagePopup.DamagePopupManager.Instance.gameObject)
        .Where(g => g.activeSelf && g.GetComponent<DamagePopup.DamagePopup>() != null).Select(g => g.GetComponent<TMP_Text>().text);

    /// <summary>
    /// Puts the dummy on the Enemy layer so player attacks can hit it, and records each value
    /// raised on its onTakeExpEvent into the list. The mouse is moved onto the dummy so aimed
    /// attacks go towards it.
    /// </summary>
    static TrainingDummy Dummy(Vector2 at, List<int> hits)
    {
        TrainingDummy d = null;
        Host.Build(() =>
        {
            var go = new GameObject("Dummy") { layer = LayerMask.NameToLayer("Enemy") };
            go.transform.position = at;
            World.Add<CircleCollider2D>(go).radius = 0.3f;
            World.Add<Animator>(go);
            d = World.Add<TrainingDummy>(go);
            World.Wire(go);
            World.Listen<int>(go, "onTakeExpEvent", hits.Add);
        });
        Host.MoveMouse(Camera.main.WorldToScreenPoint(at));
        return d;
    }

    /// <summary>
    /// The dummy moves for 51 frames of 0.02 s. The row with no agility and no haste expects x = 3,
    /// and the other row expects 6.75, which is 3 × 1.5 × 1.5.
    /// </summary>
    [Theory]
    [InlineData(0, 0f, 3f)]
    [InlineData(50, 0.5f, 6.75f)]
    public void WasdWalksAtTheStatSpeedFlipsAndAStunStopsIt(int agility, float haste, float speed)
    {
        var hero = Play();
        Host.Set(hero.PlayerStats, "agilityPoints", agility);
        hero.PlayerStats.AddSpeedBuff("haste", haste);
        var sprite = hero.GetComponent<SpriteRenderer>();
        Host.Press(KeyCode.D);
        Host.RunFrames(51, 0.02f);
        Assert.Equal(speed, hero.transform.position.x, 2);
        // Walking right leaves the sprite unflipped, and two frames of A are enough to flip it.
        Assert.False(sprite.flipX);
        Host.Release(KeyCode.D);
        Host.Press(KeyCode.A);
        Host.RunFrames(2, 0.02f);
        Assert.True(sprite.flipX);

        // The 0.5 s stun covers the first 20 frames (0.4 s), so x holds still. The next 20 frames
        // end the stun, and the still-held A moves the hero left.
        hero.BuffableEntity.AddBuff(World.Asset<ScriptableStunBuff>(("duration", 0.5f)).InitializeBuff(hero.gameObject));
        var x = hero.transform.position.x;
        Host.RunFrames(20, 0.02f);
        Assert.Equal(x, hero.transform.position.x);
        Host.RunFrames(20, 0.02f);
        Assert.True(hero.transform.position.x < x);
    }

    [Fact]
    public void HealthAndManaRegenerateOncePerIntervalOnTheHudBars()
    {
        var hero = Play();
        var hud = Hud(hero);
        // Health drops from 100 to 60 and mana from 50 to 30. Four 0.25 s frames make one second
        // and give exactly one tick of each: 61/100, fill 0.61, and 31/50, fill 0.62.
        hero.Unit.TakeDamage(40);
        hero.Unit.UseMana(20);
        Assert.Equal("60/100", Text(hud, "health"));
        Host.RunFrames(4, 0.25f);
        Assert.Equal("61/100", Text(hud, "health"));
        Assert.Equal(0.61f, Host.Get<Image>(hud, "healthBar").fillAmount, 3);
        Assert.Equal("31/50", Text(hud, "maxMana"));
        Assert.Equal(0.62f, Host.Get<Image>(hud, "manaBar").fillAmount, 3);
        // A further 0.75 s adds no second tick, so health stays at 61.
        Host.RunFrames(3, 0.25f);
        Assert.Equal("61/100", Text(hud, "health"));
    }

    [Fact]
    public void QCyclesToTheStaffWhoseSpellsSpendManaAndTheHudIconFollows()
    {
        var hero = Play();
        // Regeneration is turned off so the mana check below counts only spell costs.
        Host.Set(hero.Unit, "isRegenerate", false);
        World.Equip(hero, World.Sword());
        // The bolt prefab is a small trigger collider with a Magical damage type; the staff's
        // attack fires it and costs 20 mana per cast.
        var bolt = World.Prefab("Bolt", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(FriendlyProjectile));
        bolt.GetComponent<CircleCollider2D>().radius = 0.05f;
        bolt.GetComponent<CircleCollider2D>().isTrigger = true;
        Host.Set(bolt.GetComponent<FriendlyProjectile>(), "damageType", DamageTypeEnum.Magical);
        var staff = World.Asset<MagicWeaponItem>(("nameItem", "Посох"), ("guidItem", "staff"), ("icon", new Sprite("Staff")),
            ("doDamage", World.Asset<FriendlyProjectileMagicAttack>(("weaponType", AttackType.Magic), ("damage", 8), ("attackSpeed", 1f),
                ("manaCast", 20), ("projectilePrefab", bolt.GetComponent<FriendlyProjectile>()))));
        hero.PlayerInventoryNew.AddItem(staff, 0);
        hero.OpenInventory(true, false);
        // A right click on the staff in the first bag slot places it in the secondary slot while
        // the sword stays primary, so the HUD icon still shows the sword.
        Click(InventoryTests.Bag(hero)[0], PointerEventData.InputButton.Right);
        hero.OpenInventory(false, false);
        var icon = hero.GetComponentInChildren<PlayerStatusBar>().mainWeaponUI;
        Assert.Same(staff, hero.PlayerInventoryNew.SecondarySlot.Item);
        Assert.Equal("Sword", icon.sprite.name);

        // One Q press switches the current weapon to the secondary slot, and the status bar icon
        // becomes the staff.
        Host.Press(KeyCode.Q);
        Host.Frame();
        Host.Release(KeyCode.Q);
        Assert.Equal(WeaponInventoryType.Secondary, hero.PlayerAttack.CurrentWeaponType);
        Assert.Equal("Staff", icon.sprite.name);

        var hits = new List<int>();
        Dummy(new Vector2(1.5f, 0), hits);
        // With the mouse held for 150 frames, 50 mana pays for two casts of 20 and leaves 10. Two
        // bolts reach the dummy, each showing an 8 popup.
        Host.PressMouse(0);
        Host.RunFrames(150);
        Assert.Equal(10, hero.Unit.CurrentMana);
        Assert.Equal("10/50", Text(Hud(hero), "maxMana"));
        Assert.Equal(2, hits.Count);
        Assert.Contains("8", Popups());
    }

    [Fact]
    public void ALethalHitKillsTheHeroWhoWakesInHouseInteriorWithFullHealth()
    {
        var hero = Play();
        Transform house = null;
        Host.RegisterScene("HouseInterior", () =>
        {
            var place = new GameObject("VillagePlace");
            house = Host.Child(place, "House").transform;
            house.position = new Vector3(4, 2, 0);
            World.Add<VillagePlace>(place, ("house", house));
        });
        // The 500 damage melee attack aims at the Player layer mask, so a single Damage call on
        // the hero's transform kills him.
        var blow = World.Asset<MeleeAttack>(("damage", 500), ("radiusAttack", 1f), ("targetMask", (LayerMask)LayerMask.GetMask("Player")));
        blow.Damage(blow.BaseDamage, hero.transform);
        Assert.True(hero.PlayerDamage.IsDead);
        // A dead hero moves to the PlayerDead layer, and waking moves him back to Player.
        Assert.Equal(LayerMask.NameToLayer("PlayerDead"), hero.gameObject.layer);
        Assert.Contains("500", Popups());

        // Death leads to a load of HouseInterior within 600 frames. After one more frame the hero
        // stands at that scene's house point (4, 2) with full health, and the animator's isDead
        // flag is cleared.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "HouseInterior", 600));
        Host.Frame();
        Assert.False(hero.PlayerDamage.IsDead);
        Assert.Equal(LayerMask.NameToLayer("Player"), hero.gameObject.layer);
        Assert.Equal(new Vector2(4, 2), (Vector2)hero.transform.position);
        Assert.Equal("100/100", Text(Hud(hero), "health"));
        Assert.False(hero.GetComponent<Animator>().GetBool("isDead"));
    }

    [Fact]
    public void ExperienceLevelsUpAndSkillButtonsSpendThePoints()
    {
        var hero = Play(build: h =>
        {
            // The exp event and its listener are created inside the build callback, so they exist
            // before the hero's first frame.
            World.Event<IntEvent>("onTakeExpEvent");
            World.Listen<int>(h.gameObject, "onTakeExpEvent", h.PlayerStats.TakeExperience);
        });
        var hud = Hud(hero);
        var strength = Host.Get<Button>(hud, "strengthPoints");
        Assert.False(strength.gameObject.activeSelf);
        // 130 experience gives level 2 with 2 free points, and 30 of the next 200 remain on the
        // bar. The strength button, hidden at level 1, appears.
        World.Event<IntEvent>("onTakeExpEvent").Raise(130);
        Assert.Equal((2, 2), (hero.PlayerStats.Level, hero.PlayerStats.FreeSkillPoints));
        Assert.Equal("30/200", Text(hud, "expText"));
        Assert.Equal("Уровень 2", Text(hud, "levelText"));
        Assert.True(strength.gameObject.activeSelf);

        // The third click finds no free point and changes nothing. Strength ends at 2, melee
        // damage shows 5 %, and the button hides again at zero points.
        Click(strength);
        Click(strength);
        Click(strength);
        Assert.Equal((2, 0), (hero.PlayerStats.StrengthPoints, hero.PlayerStats.FreeSkillPoints));
        Assert.Equal("2", Text(hud, "strengthLevelText"));
        Assert.Equal("5 %", Text(hud, "meleeDamage"));
        Assert.False(strength.gameObject.activeSelf);
    }

    /// <summary>
    /// The card list gives each value a Card whose sprite is named "c" plus the value, so a test
    /// can match a shown card to its value by name. CasinoType is added last and points at the
    /// game. When onStart is given, a Button is added to the turnBtn object and its click runs the
    /// callback returned for this game.
    /// </summary>
    static T Table<T>(out CasinoType casino, out Button start, int[] cards, Func<T, UnityAction> onStart = null, params (string, object)[] fields)
        where T : AbstractCasino
    {
        T game = null;
        Host.Build(() =>
        {
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            World.Add<StaticCardSprites>(go, ("cards", cards.Select(v =>
                Host.Set(Host.Set(new Element.UI.Card(), "value", v), "cardSprite", new Sprite("c" + v))).ToList()));
            game = World.Add<T>(go, fields);
            World.Wire(go);
            World.Add<CasinoType>(go).casino = game;
        });
        Host.Frame();
        casino = game.GetComponent<CasinoType>();
        if (onStart == null) start = Host.Get<Button>(game, "startButton");
        else (start = Host.Get<GameObject>(game, "turnBtn").AddComponent<Button>()).onClick.AddListener(onStart(game));
        return game;
    }

    static DiceMiniGame Dice(out CasinoType casino, out Button start)
    {
        // Each side gets two fresh Images. The sprites d1 to d6 are stored in order, so a die's
        // face can be read back from its sprite.
        Image[] Dice() => new[] { new GameObject("d", typeof(Image)).GetComponent<Image>(), new GameObject("d", typeof(Image)).GetComponent<Image>() };
        return Table<DiceMiniGame>(out casino, out start, new int[0], d => d.OnStartButton, ("dice", Enumerable.Range(1, 6).Select(i => new Sprite("d" + i)).ToArray()),
            ("playerDice", Dice()), ("enemyDice", Dice()));
    }

    /// <summary>
    /// Array.IndexOf compares sprites by reference and returns -1 for a sprite not in the array, so
    /// an unknown sprite gives face 0.
    /// </summary>
    static int Face(DiceMiniGame d, Image die) => Array.IndexOf(d.dice, die.sprite) + 1;

    [Fact]
    public void ADiceRoundMovesTheBetByTheTotals()
    {
        var hero = Play(coins: 10);
        var dice = Dice(out var casino, out var start);
        casino.Interact();
        Assert.Equal("Ставь ставку и бросай кости", dice.dialogueText.text);
        // Ten PlusBet calls against 10 coins give a bet of 10. The start button hides while the
        // dice roll and shows again when the round ends.
        for (var i = 0; i < 10; i++) dice.PlusBet();
        Assert.Equal("10", dice.betText.text);
        Click(start);
        Assert.False(start.gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => start.gameObject.activeSelf, 600));
        var me = dice.playerDice.Sum(d => Face(dice, d));
        var bandit = dice.enemyDice.Sum(d => Face(dice, d));
        // Reads the winner from the faces shown: a win doubles 10 coins to 20, a loss leaves 0,
        // and a draw keeps 10.
        var (text, coins) = me > bandit ? ("Вы победили!", 20) : me < bandit ? ("Вы проиграли", 0) : ("Ничья", 10);
        Assert.Equal(text, dice.dialogueText.text);
        Assert.Equal(coins, hero.PlayerInventoryNew.CurrentCoin);
        Assert.Equal(coins.ToString(), Text(dice, "coinPlayerText"));
    }

    [Fact]
    public void DiceShowSixesAndTheBanditNeverRollsOne()
    {
        // 1000 coins let all 15 rounds run without hitting the money check.
        Play(coins: 1000);
        var dice = Dice(out var casino, out var start);
        casino.Interact();
        var mine = new List<int>();
        var his = new List<int>();
        // Fifteen rounds give 30 faces per side. The player's faces must cover 1 to 6, and the
        // bandit's must cover 2 to 6 with no 1.
        for (var round = 0; round < 15; round++)
        {
            Click(start);
            Assert.True(Host.RunUntil(() => start.gameObject.activeSelf, 100, 0.1f));
            mine.AddRange(dice.playerDice.Select(d => Face(dice, d)));
            his.AddRange(dice.enemyDice.Select(d => Face(dice, d)));
        }
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, mine.Distinct().OrderBy(f => f));
        Assert.Equal(new[] { 2, 3, 4, 5, 6 }, his.Distinct().OrderBy(f => f));
    }

    [Theory]
    [InlineData(1, 3)]
    [InlineData(4, 1)]
    public void HighCardRedrawsTiesAndPaysTheHigherCard(int seed, int cardsLeft)
    {
        var hero = Play(coins: 10);
        // The deck holds three 7s, a 3 and a 10. A fixed seed fixes the draws: seed 1 ends with 3
        // cards left after one draw each, and seed 4 leaves 1, because a tie of 7s is redrawn.
        var game = Table<HighCardMiniGame>(out var casino, out var start, new[] { 7, 7, 7, 3, 10 }, h => h.OnStartButton);
        casino.Interact();
        Random.InitState(seed);
        Click(start);
        Assert.True(Host.RunUntil(() => start.gameObject.activeSelf, 900));
        Assert.NotEqual(game.playerValueCard, game.enemyValueCard);
        var won = game.playerValueCard > game.enemyValueCard;
        Assert.Equal(won ? "Вы победили!" : "Вы проиграли", game.dialogueText.text);
        // From 10 coins a win ends at 12 and a loss at 8. The enemy card's sprite name matches the
        // enemy's value.
        Assert.Equal(won ? 12 : 8, hero.PlayerInventoryNew.CurrentCoin);
        Assert.Equal("c" + game.enemyValueCard, game.enemyCard.sprite.name);
        Assert.Equal(cardsLeft, Host.Get<List<Element.UI.Card>>(game, "currentDeck").Count);
    }

    [Theory]
    [InlineData(new[] { 10, 9 }, 23, "Выигрыш: 13 монет!")]
    [InlineData(new[] { 10, 11 }, 30, "Выигрыш: 20 монет!")]
    [InlineData(new[] { 10, 9, 5 }, 10, "Перебор! Вы проиграли.")]
    public void BlackjackTakesTheStakeAndPaysByTheScore(int[] cards, int coins, string result)
    {
        var hero = Play(coins: 20);
        var game = Table<SimpleBlackJackMiniGame>(out var casino, out var start, cards);
        var slider = Host.Get<Slider>(game, "slider");
        // The slider's change listener is added here so that setting its value updates the bet
        // text.
        slider.onValueChanged.AddListener(_ => game.ChangeBet());
        casino.Interact();
        slider.value = 10;
        Assert.Equal("10", Text(game, "betText"));
        Click(start);
        // Start takes the 10-coin stake at once. Each listed card then costs one draw click before
        // stop.
        Assert.Equal(10, hero.PlayerInventoryNew.CurrentCoin);
        foreach (var _ in cards) Click(Host.Get<Button>(game, "drawButton"));
        Click(Host.Get<Button>(game, "stopButton"));
        // From the 20 coins: 10 + 9 = 19 pays 13 for 23 coins, 10 + 11 = 21 pays 20 for 30 coins,
        // and 10 + 9 + 5 = 24 busts and leaves the 10 left after the stake.
        Assert.Equal(result, Text(game, "resultText"));
        Assert.Equal(coins, hero.PlayerInventoryNew.CurrentCoin);
        Assert.Equal(cards.Length, Host.Get<RectTransform>(game, "playerHandContainer").childCount);
    }

    [Theory]
    [InlineData(typeof(DiceMiniGame), "dialogueText", "Нет денег!")]
    [InlineData(typeof(HighCardMiniGame), "dialogueText", "Нет денег!")]
    [InlineData(typeof(SimpleBlackJackMiniGame), "warningText", "Недостаточно монет для продолжения игры")]
    public void TableGamesRefuseABetAboveTheCoins(Type kind, string field, string message)
    {
        var hero = Play(coins: 1);
        // One conditional expression builds the table for each kind, so casino and start are
        // assigned on every branch.
        var game = kind == typeof(DiceMiniGame) ? Dice(out var casino, out var start)
            : kind == typeof(HighCardMiniGame) ? Table<HighCardMiniGame>(out casino, out start, new[] { 2, 3 }, h => h.OnStartButton)
            : (AbstractCasino)Table<SimpleBlackJackMiniGame>(out casino, out start, new[] { 2, 3 });
        casino.Interact();
        Click(start);
        // With 1 coin the start is refused. The message goes to the field for that game, and the
        // coin count stays 1.
        Host.RunFrames(120);
        Assert.Equal(message, Text(game, field));
        Assert.Equal(1, hero.PlayerInventoryNew.CurrentCoin);
    }
}
