/*
 * Checks scene changes, spawn points, persistent objects, puzzles, credits, the day/night cycle
 * and window closing through the scripted host. Start resets the world and registers a Dungeon
 * scene with a spawn point, a persistent main camera and a canvas. It also registers village-like
 * scenes whose VillagePlace children sit at distinct x positions. It then builds managers and a
 * hero at Away, outside every zone, and clears the fade. Zone places a trigger box with a
 * component that reacts when the hero moves into it. Travel adds a TravellingPanel with Yes and No
 * buttons, so prompt tests can click those by name.
 */
using System;
using System.Linq;
using Enum;
using Events.Event;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    static string Scene => SceneManager.GetActiveScene().name;
    static CanvasGroup Fade => SceneTransition.Instance.GetComponent<CanvasGroup>();
    /// <summary>
    /// A point far enough from the origin zones that moving the hero here counts as leaving them.
    /// </summary>
    static readonly Vector3 Away = new(9, 9, 0);
    static Canvas canvas;
    static Camera dungeonCam;
    static GameObject panel;

    static T Zone<T>(Vector2 at, params (string, object)[] fields) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.position = at;
        // The box collider is a trigger, so moving the hero's transform into it fires enter and
        // exit events without any physics contact.
        World.Add<BoxCollider2D>(go).isTrigger = true;
        return World.Add<T>(go, fields);
    }

    static PlayerInstance Start(Action build = null)
    {
        World.Reset();
        Host.RegisterScene("Dungeon", () =>
        {
            // Dungeon's spawn point is at (4, 4), and a door test uses that position to tell that
            // the hero was moved after the load.
            new GameObject("Spawn", typeof(SetSpawnPosition)).transform.position = new Vector3(4, 4, 0);
            dungeonCam = World.Add<Camera>(new GameObject("Cam2"));
            World.Add<ObjectInstance>(dungeonCam.gameObject, ("objectInstanceType", ObjectInstanceEnum.MainCamera), ("isDontDestroyOnLoad", true));
            canvas = World.Add<Canvas>(new GameObject("UI"));
            World.Add<SetCamera>(canvas.gameObject, ("canvas", canvas));
        });
        foreach (var s in new[] { "Village", "Forest", "VillageTutorial", "HouseInterior" })
            Host.RegisterScene(s, () =>
            {
                var t = World.Wire(new GameObject("VillagePlace", typeof(VillagePlace))).transform;
                // Each child of VillagePlace gets x = index + 1, so every arrival point has a
                // distinct position to compare against.
                for (var i = 0; i < t.childCount; i++) t.GetChild(i).localPosition = new Vector3(i + 1, 0, 0);
            });
        PlayerInstance hero = null;
        Host.Build(() =>
        {
            World.Managers();
            hero = World.Hero(Away);
            build?.Invoke();
        });
        Host.Frame();
        // The fade is set to 0 after the first frame, so fade checks start from a clear screen.
        Fade.alpha = 0f;
        return hero;
    }

    [Fact]
    public void Door_LoadsSceneAfterHalfSecondInside_LeavingEarlyCancels()
    {
        var hero = Start(() => Zone<Door>(Vector2.zero, ("journeyType", JourneyType.Dungeon)));
        hero.transform.position = Vector3.zero;
        // 18 frames inside (0.3 s), then 60 frames away, load nothing and leave the fade at 0.
        // Leaving cancels the half-second wait.
        Host.RunFrames(18);
        hero.transform.position = Away;
        Host.RunFrames(60);
        Assert.Equal("", Scene);
        Assert.Equal(0f, Fade.alpha);
        hero.transform.position = Vector3.zero;
        // After 40 frames inside, the fade is partway in and Dungeon has not loaded. The load
        // lands at near-full black, and 30 more frames clear the fade.
        Host.RunFrames(40);
        Assert.NotEqual("Dungeon", Scene);
        Assert.InRange(Fade.alpha, 0.1f, 0.9f);
        Assert.True(Host.RunUntil(() => Scene == "Dungeon", 60));
        Assert.InRange(Fade.alpha, 0.9f, 1f);
        Host.RunFrames(30);
        Assert.Equal(0f, Fade.alpha);
        Assert.Equal(JourneyType.Dungeon, hero.JourneyType);
        Assert.Equal(new Vector3(4, 4, 0), hero.transform.position);
        // On arrival the hero is at the Dungeon spawn, and SetCamera has put the canvas in camera
        // space on the Dungeon camera.
        Assert.Equal(RenderMode.ScreenSpaceCamera, canvas.renderMode);
        Assert.Same(dungeonCam, canvas.worldCamera);
    }

    [Theory]
    [InlineData(JourneyType.Village, GameStage.NewGame, true, "VillageTutorial")]
    [InlineData(JourneyType.Village, GameStage.FirstAct, false, "Village")]
    [InlineData(JourneyType.Church, GameStage.FirstAct, true, "HouseInterior")]
    public void Door_PicksSceneByJourneyTypeAndStage(JourneyType type, GameStage stage, bool save, string scene)
    {
        var hero = Start(() => Zone<Door>(Vector2.zero, ("journeyType", type), ("isNeedSaveJourneyType", save)));
        // The journey type starts as Forest, so the last check shows whether the door overwrote
        // it. Only doors with the save flag set do.
        hero.JourneyType = JourneyType.Forest;
        Host.Set(GameSettings.Instance, "_gameStage", stage);
        hero.transform.position = Vector3.zero;
        // Village at NewGame leads to VillageTutorial, Village at FirstAct leads to Village, and
        // Church leads to HouseInterior.
        Assert.True(Host.RunUntil(() => Scene == scene, 120));
        Assert.Equal(save ? type : JourneyType.Forest, hero.JourneyType);
    }

    static PlayerInstance Travel(Action zone)
    {
        var hero = Start(() =>
        {
            panel = World.Wire(new GameObject("Travelling", typeof(TravellingPanel)));
            var inner = Host.Get<GameObject>(panel.GetComponent<TravellingPanel>(), "journeyPanel");
            inner.SetActive(false);
            // Yes and No are children of the inactive journeyPanel and call TravellingPanel's
            // static handlers, so a click reaches them only while the panel is active.
            foreach (var (name, click) in new (string, UnityEngine.Events.UnityAction)[] { ("Yes", TravellingPanel.Yes), ("No", TravellingPanel.No) })
                Host.Child(inner, name, typeof(RectTransform), typeof(Button)).GetComponent<Button>().onClick.AddListener(click);
            zone();
        });
        hero.transform.position = Vector3.zero;
        // One frame lets the zone see the hero at the origin and open the prompt before the test
        // reads it.
        Host.Frame();
        return hero;
    }

    static GameObject Prompt => Host.Get<GameObject>(panel.GetComponent<TravellingPanel>(), "journeyPanel");
    static string PromptText => Host.Get<TextMeshProUGUI>(panel.GetComponent<TravellingPanel>(), "panelText").text;
    static void Click(string button) => EventSystem.Click(Prompt.transform.Find(button).gameObject, PointerEventData.InputButton.Left);

    [Fact]
    public void Journey_PromptsWhileInside_YesLoadsItsJourneyScene()
    {
        var hero = Travel(() => Zone<Journey>(Vector2.zero, ("journeyType", JourneyType.Forest)));
        Assert.True(Prompt.activeSelf);
        Assert.Equal("Продолжить путешествие?", PromptText);
        // Leaving the zone hides the prompt within one frame, and coming back shows it again
        // before Yes is clicked.
        hero.transform.position = Away;
        Host.Frame();
        Assert.False(Prompt.activeSelf);
        hero.transform.position = Vector3.zero;
        Host.Frame();
        Click("Yes");
        Assert.True(Host.RunUntil(() => Scene == "Forest", 60));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void HelperInteract_AsksToReturn_YesLoadsVillage_NoCloses(bool yes)
    {
        var hero = Travel(() => Zone<HelperInteract>(Vector2.zero));
        Assert.True(Prompt.activeSelf);
        Assert.Equal("Вернуться в деревню?", PromptText);
        Click(yes ? "Yes" : "No");
        // After Yes, a following No leaves the prompt active and does not stop the Village load.
        // No on its own closes the prompt and loads nothing.
        if (yes) Click("No");
        Host.RunFrames(5);
        Assert.Equal(yes, Prompt.activeSelf);
        Assert.Equal(yes, Host.RunUntil(() => Scene == "Village", 60));
        // On arrival the hero stands at VillagePlace's house point.
        if (yes) Assert.Equal(Host.Get<Transform>(VillagePlace.Instance, "house").position, hero.transform.position);
    }

    [Theory]
    [InlineData(JourneyType.Forest, "forest")]
    [InlineData(JourneyType.TrainingZone, "forest")]
    [InlineData(JourneyType.Hospital, "hospital")]
    [InlineData(JourneyType.Tutorial, "house")]
    public void VillagePlace_PutsHeroAtThePointForHisJourneyType(JourneyType type, string point)
    {
        var hero = Start();
        hero.JourneyType = type;
        // SwitchToScene is called directly, so only the journey type decides the arrival point:
        // Forest and TrainingZone share the forest point, and Tutorial uses the house.
        SceneTransition.Instance.SwitchToScene("Village");
        Assert.True(Host.RunUntil(() => Scene == "Village", 60));
        Assert.Equal(Host.Get<Transform>(VillagePlace.Instance, point).position, hero.transform.position);
    }

    [Fact]
    public void Teleport_MovesHeroAtFullBlackInSameScene_ThenCoolsDown()
    {
        var target = new Vector3(20, 5, 0);
        var hero = Start(() =>
        {
            var t = new GameObject("Target");
            t.transform.position = target;
            Zone<Teleport>(Vector2.zero, ("targetPoint", t.transform));
        });
        hero.transform.position = Vector3.zero;
        // The teleport does not fire within 5 frames. It moves the hero while the fade is at 1,
        // and 25 frames later the fade is back to 0.
        Host.RunFrames(5);
        Assert.Equal(Vector3.zero, hero.transform.position);
        Assert.True(Host.RunUntil(() => hero.transform.position == target, 60));
        Assert.Equal(1f, Fade.alpha);
        Host.RunFrames(25);
        Assert.Equal(0f, Fade.alpha);
        // Re-entering straight away does nothing for 20 frames, and the active scene never
        // changes.
        hero.transform.position = Vector3.zero;
        Host.RunFrames(20);
        Assert.Equal(Vector3.zero, hero.transform.position);
        Assert.Equal("", Scene);
    }

    [Fact]
    public void ObjectInstance_KeepsFirstObjectOfItsTypeAcrossLoads()
    {
        Camera first = null;
        Start(() =>
        {
            first = World.Add<Camera>(new GameObject("Cam1"));
            World.Add<ObjectInstance>(first.gameObject, ("objectInstanceType", ObjectInstanceEnum.MainCamera), ("isDontDestroyOnLoad", true));
        });
        // Dungeon is loaded twice. Each load brings a new MainCamera instance, which is removed
        // because the first camera holds the type.
        SceneManager.LoadScene("Dungeon");
        Host.RunFrames(2);
        SceneManager.LoadScene("Dungeon");
        Host.RunFrames(2);
        Assert.True(first != null);
        Assert.True(dungeonCam == null);
        Assert.Same(first.gameObject, ObjectInstance.GetByType(ObjectInstanceEnum.MainCamera).gameObject);
        // The Dungeon canvas picks up the surviving first camera.
        Assert.Same(first, canvas.worldCamera);
    }

    [Fact]
    public void ObjectInstance_ADestroyedDuplicateLeavesTheFirstRegistered()
    {
        World.Reset();
        GameObject first = null;
        Host.Build(() =>
        {
            first = World.Add<ObjectInstance>(new GameObject("Cam1"), ("objectInstanceType", ObjectInstanceEnum.MainCamera)).gameObject;
            // Both instances register in the same build. The second is the duplicate, and the
            // first stays registered after the frame runs.
            World.Add<ObjectInstance>(new GameObject("Cam2"), ("objectInstanceType", ObjectInstanceEnum.MainCamera));
        });
        Host.Frame();
        Assert.Same(first, ObjectInstance.GetByType(ObjectInstanceEnum.MainCamera).gameObject);
    }

    [Fact]
    public void ColumnPuzzle_ClickAndE_TurnLinkedColumns_MatchLocksAndOpensGate()
    {
        var cols = new ColumnPuzzle[3];
        var faces = new[] { new Sprite("A"), new Sprite("B"), new Sprite("C") };
        Animator gate = null;
        BoxCollider2D wall = null;
        var hero = Start(() =>
        {
            var g = new GameObject("Gate");
            g.transform.position = new Vector3(0, -4, 0);
            gate = World.Add<Animator>(g);
            // The looping Open state lets the test ask whether the gate animation has started.
            gate.AddState("Open", 1f, "Open").loop = true;
            wall = World.Add<BoxCollider2D>(g);
            // The target is faces 2, 1, 2. faceSprites pairs each symbol index with its sprite.
            var ctrl = World.Add<CultistPuzzleController>(new GameObject("Puzzle"), ("targetSymbols", new[] { 2, 1, 2 }),
                ("gateAnimator", gate), ("gateCollider", wall),
                ("faceSprites", faces.Select((f, i) => Host.Set(Host.Set(new FaceSprite(), "symbol", i), "face", f))));
            for (var i = 0; i < 3; i++)
            {
                var c = new GameObject("Column" + i);
                c.transform.position = new Vector3(i * 2, 3, 0);
                World.Add<BoxCollider2D>(c);
                var a = World.Add<Animator>(c);
                // Each spin lasts 0.3 s and raises OnSpinEnd at its end. The 30 frames after a
                // click cover that time.
                a.AddState("Spin", 0.3f, "Swap", null, (0.3f, "OnSpinEnd"));
                cols[i] = World.Add<ColumnPuzzle>(c, ("controller", ctrl), ("animator", a), ("spriteRenderer", World.Add<SpriteRenderer>(c)),
                    ("faces", new[] { 0, 1, 2 }), ("columnIndex", i), ("interactType", InteractType.Inspect));
            }
            Host.Set(ctrl, "columns", cols);
        });
        // Joins the current face numbers into a string such as "220", one digit per column in
        // order.
        string Faces() => string.Concat(cols.Select(c => (int)c.CurrentFace));
        Sprite Shown(int i) => cols[i].GetComponent<SpriteRenderer>().sprite;
        void Point(int i) => Host.MoveMouse(Camera.main.WorldToScreenPoint(cols[i].transform.position));
        void Click(int i)
        {
            Point(i);
            Host.PressMouse(0);
            Host.Frame();
            Host.ReleaseMouse(0);
            Host.RunFrames(30);
        }
        void E()
        {
            Host.Press(KeyCode.E);
            Host.Frame();
            Host.Release(KeyCode.E);
            Host.Frame();
        }
        // Column 2 starts showing face 0. Clicking column 0 turns it and column 1 to face 2,
        // leaves column 2 alone, and the gate stays shut.
        Assert.Same(faces[0], Shown(2));
        Click(0);
        Assert.Equal("220", Faces());
        Assert.Same(faces[2], Shown(1));
        Assert.Same(faces[0], Shown(2));
        Assert.False(gate.GetCurrentAnimatorStateInfo(0).IsName("Open"));

        // The hero stands half a unit above column 2 and the pointer is on it, so E acts on that
        // column.
        hero.transform.position = cols[2].transform.position + new Vector3(0, 0.5f, 0);
        Point(2);
        Host.Frame();
        // E on column 2 turns columns 1 and 2 and gives 212, which matches the target. The gate
        // starts Open and every column stops allowing interaction.
        E();
        Assert.Equal("212", Faces());
        Assert.True(gate.GetCurrentAnimatorStateInfo(0).IsName("Open"));
        Assert.All(cols, c => Assert.False(c.IsInteractionAllowed()));
        // 65 frames into the gate opening the wall is still enabled. A locked column ignores E,
        // and the wall is disabled 20 frames later.
        Host.RunFrames(65);
        Assert.True(wall.enabled);
        E();
        Host.RunFrames(20);
        Assert.Equal("212", Faces());
        Assert.False(wall.enabled);
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(false, false)]
    public void Credits_IntroByEscape_ScrollThenMainMenu_ClickSkips(bool escaped, bool click)
    {
        World.Reset();
        Host.RegisterScene("MainMenu", () => { });
        TextMeshProUGUI text = null;
        Host.RegisterScene("Credits", () =>
        {
            var c = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            ((RectTransform)c.transform).sizeDelta = new Vector2(1920, 1080);
            text = Host.Child(c, "Text", typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            // The intro waits 1 s and the fade takes 0.5 s. Three credit lines are given: a bold
            // size-40 line, an empty line and a plain line.
            World.Add<CreditsController>(c, ("creditsText", text), ("tutorialEscapeText", "Escaped"), ("easterEggsText", "Egg"),
                ("fadeDuration", 0.5f), ("introDisplayTime", 1f), ("scrollSpeed", 2000f),
                ("credits", new[] { new CreditLine { text = "Author", isBold = true, fontSize = 40 }, new CreditLine(), new CreditLine { text = "Thanks" } }));
        });
        Host.Build(() => World.Managers());
        GameSettings.Instance.IsEscapeFromTutorial = escaped;
        SceneManager.LoadScene("Credits");
        Host.RunFrames(30);
        // The escape flag picks the intro text, and a mouse click moves on from the intro to the
        // credits.
        Assert.Equal(escaped ? "Escaped" : "Egg", text.text);
        Host.PressMouse(0);
        Host.Frame();
        Host.ReleaseMouse(0);
        Assert.True(Host.RunUntil(() => text.text != "Egg" && text.text != "Escaped", 200));
        Assert.Equal("Credits", Scene);
        // The empty CreditLine adds blank lines between the others, and the line with no font size
        // set comes out at size 24.
        Assert.Equal("<align=\"center\"><size=40><b>Author</b></size></align>\n\n\n<align=\"center\"><size=24>Thanks</size></align>", text.text);
        var rect = (RectTransform)text.transform;
        // Scrolling starts one canvas height (1080) below, and after 40 frames the text has risen
        // to between -1000 and -500.
        Assert.Equal(-1080f, rect.anchoredPosition.y);
        Host.RunFrames(40);
        Assert.InRange(rect.anchoredPosition.y, -1000f, -500f);
        if (click) Host.PressMouse(0);
        // A held mouse button skips to MainMenu within one frame. Without it, the credits reach
        // MainMenu on their own within 200 frames.
        Assert.True(Host.RunUntil(() => Scene == "MainMenu", click ? 1 : 200));
    }

    [Fact]
    public void DayNight_VillagerKeepsScheduleSleepsAtNight_LampFades()
    {
        CharacterAI villager = null;
        Light2D light = null;
        DayNightCycle cycle = null;
        Start(() =>
        {
            // A 20 s day starting at 0.7 reaches night within the next 70 frames.
            cycle = World.Add<DayNightCycle>(new GameObject("Clock"), ("dayDuration", 20f), ("timeOfDay", 0.7f),
                ("onNightStartEvent", World.Event<VoidEvent>("night")), ("onDayStartEvent", World.Event<VoidEvent>("day")));
            var v = new GameObject("Villager", typeof(Animator), typeof(SpriteRenderer));
            villager = World.Add<CharacterAI>(v, ("isNeedSleep", true));
            // The villager idles for 0.5 s and then eats, so after 60 frames (1 s) the Eat flag is
            // set.
            villager.actionSchedule.Add(new CharacterAI.ScheduledAction { type = ActionType.Idle, duration = 0.5f });
            villager.actionSchedule.Add(new CharacterAI.ScheduledAction { type = ActionType.Eat, duration = 5f });
            var l = new GameObject("Lamp", typeof(SpriteRenderer), typeof(Light2D));
            light = l.GetComponent<Light2D>();
            light.enabled = false;
            var lamp = World.Add<LightFader>(l, ("targetLight", light), ("spriteRenderer", l.GetComponent<SpriteRenderer>()),
                ("lightOn", new Sprite("On")), ("lightOff", new Sprite("Off")));
            // Night and day events reach the villager and the lamp only through these listeners.
            World.Listen(v, "night", villager.Sleep);
            World.Listen(v, "day", villager.Unsleep);
            World.Listen(l, "night", lamp.FadeIn);
            World.Listen(l, "day", lamp.FadeOut);
        });
        var anim = villager.GetComponent<Animator>();
        var lampSprite = light.GetComponent<SpriteRenderer>();
        Host.RunFrames(60);
        Assert.True(anim.GetBool("Eat"));
        Assert.False(cycle.IsNight || light.enabled);
        Assert.True(Host.RunUntil(() => cycle.IsNight, 70));
        Host.Frame();
        // At night the villager sleeps instead of eating and his NavMeshAgent stops. The lamp is
        // enabled, shows the On sprite and reaches intensity 1 within 70 frames.
        Assert.True(anim.GetBool("Sleep"));
        Assert.False(anim.GetBool("Eat"));
        Assert.True(villager.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped);
        Assert.True(light.enabled);
        Assert.Equal("On", lampSprite.sprite.name);
        Host.RunFrames(70);
        Assert.Equal(1f, light.intensity);
        Assert.True(anim.GetBool("Sleep"));
        // When day returns the villager goes back to eating. The lamp shows Off at once and is
        // disabled after 70 frames of fading.
        Assert.True(Host.RunUntil(() => !cycle.IsNight, 600));
        Host.Frame();
        Assert.False(anim.GetBool("Sleep"));
        Assert.True(anim.GetBool("Eat"));
        Assert.Equal("Off", lampSprite.sprite.name);
        Host.RunFrames(70);
        Assert.False(light.enabled);
    }

    [Fact]
    public void Escape_ClosesRegisteredClosableWindows_InventoryLiftsDisarm()
    {
        GameObject locked = null, unregistered = null;
        var hero = Start(() =>
        {
            locked = new GameObject("Locked");
            // W1 cannot close, and W2's component is disabled, so Escape leaves both window
            // objects active.
            World.Add<SimpleWindow>(new GameObject("W1"), ("windowUI", locked), ("canClose", false));
            unregistered = new GameObject("Off");
            World.Add<SimpleWindow>(new GameObject("W2"), ("windowUI", unregistered)).enabled = false;
        });
        hero.OpenInventory(true, false);
        var inventory = Host.Get<GameObject>(hero, "inventory");
        Assert.True(inventory.activeSelf);
        // An open inventory makes the hero not attackable, and closing it with Escape makes him
        // attackable again.
        Assert.False(hero.PlayerStats.IsAttackable());
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Host.Release(KeyCode.Escape);
        Assert.False(inventory.activeSelf);
        Assert.True(hero.PlayerStats.IsAttackable());
        Assert.True(locked.activeSelf);
        Assert.True(unregistered.activeSelf);
    }
}
