using System;
using System.Collections.Generic;
using System.Linq;
using Element;
using Events.Event;
using Interactable.Interact;
using Quests.BanditsQuest;
using Quests.Entity;
using TMPro;
using UI.Village.Npc;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.Host;
using static Xunit.Assert;
using K = UnityEngine.KeyCode;
using V = VillagerType;
using S = NPCStage;
using G = GameStage;
using M = QuestMarkEnum;
using Task = Enum.CompletedTaskEnum;
using P = QuestProgressType;
using D = Enum.DamageTypeEnum;

public class DialogueTests
{
    public class Foe : MonoBehaviour, IDamage
    {
        public float hurt;
        public void Damage(float d, D t, Enum.WeaponTypeEnum w, List<TimedBuff> b = null) => hurt += d;
    }

    const string No = null;
    static PlayerInstance hero;
    static GameSettings gs;
    static GameObject factory;
    static List<VillageDialogue> stages, defaults;
    static DialogueUI UI => DialogueManager.Instance.DialogueUI;

    static void Scene(G stage, Action build, string name = null)
    {
        World.Reset();
        void B()
        {
            gs = World.Managers(stage);
            hero = World.Hero();
            factory = GameObject.Find("DialogueFactory");
            Set(factory.GetComponent<DialogueFactory>(), "VillageStageDialogues", stages = new());
            Set(factory.GetComponent<DialogueFactory>(), "VillageDialogues", defaults = new());
            build();
        }
        if (name == null) Build(B);
        else { RegisterScene(name, B); SceneManager.LoadScene(name); }
    }

    static GameObject NPC(V v, float x, params Type[] types)
    {
        var go = new GameObject(v + "", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator));
        go.transform.position = new Vector3(x, 0);
        if (!types.Any(typeof(DialogueVillage).IsAssignableFrom)) go.AddComponent<DialogueVillage>();
        foreach (var t in types) go.AddComponent(t);
        Set(go.GetComponent<DialogueVillage>(), "villagerType", v);
        if (go.TryGetComponent(out NavMeshHelper n)) Set(n, "stopDistance", 0.2f);
        var q = World.Add<QuestVillagerController>(go, ("villagerType", v), ("questMarks", System.Enum.GetValues<M>().Skip(2)
            .Select(m => Set(Set(new QuestMark(), "questMarkType", m), "questMarkSprite", new Sprite(m + "")))));
        World.Listen(go, "onQuestUpdateEvent", q.UpdateQuestState);
        return World.Wire(go);
    }

    static WarriorCore Fighter(GameObject go, V v, bool active = false)
    {
        var a = go.GetComponent<Animator>();
        a.AddState("Idle", 1f).loop = true;
        a.AddState("Attack", 0.5f, "Attack", new StateMachineBehaviour[] { ScriptableObject.CreateInstance<WarriorCoreAttackBehaviour>() });
        Set(go.GetComponent<Unit>(), "healthPoint", 50f);
        LayerMask enemy = LayerMask.GetMask("Enemy");
        var w = go.GetComponent<WarriorCore>();
        foreach (var (f, x) in new (string, object)[] { ("squadLeader", null), ("villagerType", v), ("isWarrior", active), ("viewRadius", 4f),
            ("targetMask", enemy), ("distanceAttack", 1f), ("fireRate", 1f), ("damage", 7f), ("radiusFromLeader", 1f),
            ("contextDoDamage", World.Asset<FriendlyMeleeAttack>(("radiusAttack", 1.5f), ("targetMask", enemy))) }) Set(w, f, x);
        return w;
    }

    static Transform At(float x, float y)
    {
        var t = new GameObject("P").transform;
        t.position = new Vector3(x, y);
        return t;
    }

    static DialogueObject Dlg(V v, string name, string[] lines, params (string text, DialogueObject next)[] rs)
    {
        var d = World.Asset<DialogueObject>(("villagerType", v), ("dialogue", lines),
            ("responses", rs.Select(r => Set(Set(new Response(), "responseText", r.text), "dialogueObject", r.next)).ToArray()));
        d.name = name;
        return d;
    }

    static DialogueObject Dlg(V v, string name) => Dlg(v, name, new[] { "." }, (name, null));

    static Dialogue Entry(DialogueObject d, S s = 0, G g = 0) => Set(Set(Set(new Dialogue(), "npcStage", s), "gameStageEnum", g), "dialogueObject", d);

    static void Add(List<VillageDialogue> l, V v, params Dialogue[] d) => l.Add(new VillageDialogue { villagerType = v, dialogues = d.ToList() });

    static void Cond(params (string, object)[] fields) =>
        Set(factory.GetComponent<DialogueFactory>(), "additionalDialogConditions", World.Add<AdditionalDialogConditions>(factory, fields));

    static void Respond(Component c, DialogueObject d, params UnityAction[] acts) =>
        World.Add<DialogueResponseEvents>(c.gameObject, ("dialogueObject", d), ("events", acts.Select(a =>
        {
            var e = new UnityEvent();
            e.AddListener(a);
            return Set(new ResponseEvent(), "onPickedResponse", e);
        }).ToArray()));

    static void Says(Component c, S s, string text, params UnityAction[] acts)
    {
        var d = Dlg(Get<V>(c.GetComponent<DialogueVillage>(), "villagerType"), text);
        Add(stages, d.VillagerType, Entry(d, s));
        Respond(c, d, () => { foreach (var a in acts) a(); });
    }

    static Transform Box => DialogueManager.Instance.transform.Find("ResponseBox");
    static string[] Choices => Enumerable.Range(0, Box.childCount).Select(Box.GetChild).Where(t => t.gameObject.activeInHierarchy)
        .Select(t => t.GetComponent<TMP_Text>().text).ToArray();

    static void Key(K k)
    {
        Press(k); Frame(); Release(k); Frame();
    }

    static void Hover(Component c)
    {
        hero.transform.position = c.transform.position + new Vector3(0.5f, 0);
        MoveMouse(new Vector3(-9999, 0)); Frame();
        MoveMouse(Camera.main.WorldToScreenPoint(c.transform.position)); Frame();
    }

    static string Talk(Component c, int choice = 1)
    {
        Hover(c);
        Key(K.E);
        True(RunUntil(() => Choices.Length > 0, 900));
        var said = Choices[0];
        Key(K.Alpha0 + choice);
        return said;
    }

    static string Mark(Component c)
    {
        var i = Get<Image>(c.GetComponent<QuestVillagerController>(), "questMarkImage");
        return i.gameObject.activeSelf ? i.sprite.name : null;
    }

    static S St(V v) => gs.GetActualNpcStage(v);
    static bool Near(Component c, Transform p, float d = 0.3f) => Vector2.Distance(c.transform.position, p.position) <= d;
    static int Exp => hero.PlayerStats.CurrentExperience;
    static int Coins => hero.PlayerInventoryNew.CurrentCoin;
    static DefaultItem Item(string id) => World.Asset<DefaultItem>(("nameItem", id), ("guidItem", id));
    static bool Has(ItemAbstractObject i) => hero.PlayerInventoryNew.IsExistItemByGuid(i);
    static void Kill() => World.Event<EnemyTypeEvent>("onEnemyDeadEvent").Raise(new EnemyEntity(Enum.EnemyTypeEnum.Spider));

    static void KillsCounted()
    {
        World.Event<EnemyTypeEvent>("onEnemyDeadEvent");
        World.Listen<EnemyEntity>(hero.gameObject, "onEnemyDeadEvent", hero.PlayerQuest.UpdateQuests);
    }

    static void Prologue()
    {
        gs.TutorialPrologueEnd(false);
        Frame();
    }

    static void NoErrors() => DoesNotContain(Logs, l => l.type is LogType.Exception or LogType.Error);

    [Theory] // hover + E: typed line with name and portrait, E cuts it, a key advances, 1/2 picks, its event runs, next dialogue or close
    [InlineData(1)]
    [InlineData(2)]
    public void J15_VillagerDialogue(int choice)
    {
        var fired = new List<int>();
        GameObject inn = null;
        Scene(G.FirstAct, () =>
        {
            inn = NPC(V.InnKeeper, 2);
            var hi = Dlg(V.InnKeeper, "hi", new[] { "Привет", "Как дела?" }, ("Хорошо", Dlg(V.InnKeeper, "bye", new[] { "Пока" })), ("Плохо", null));
            Add(defaults, V.InnKeeper, Entry(hi, g: G.Default));
            Respond(inn.transform, hi, () => fired.Add(1), () => fired.Add(2));
        });
        var label = UI.TextLabel;
        var fade = Get<CanvasGroup>(UI, "fadeCanvas");
        const string line = "<color=#CEA117><b>InnKeeper:</b></color>\nПривет";
        Hover(inn.transform);
        Key(K.E);
        RunFrames(5);
        True(label.text != "" && label.text != line && line.StartsWith(label.text));
        Equal("InnKeeper", Get<Image>(UI, "villagerDialogueIcon").sprite.name);
        Contains("Dialogue", hero.PlayerStats.DisarmDebuff);
        Key(K.E);
        Equal(line, label.text);
        RunFrames(60);
        Equal(line, label.text);
        Key(K.Space);
        True(RunUntil(() => Choices.Length > 0, 300));
        Equal(new[] { "1. Хорошо", "2. Плохо" }, Choices);
        Equal("<color=#CEA117><b>Вы:</b></color>", label.text);
        Key(K.Alpha0 + choice);
        Equal(new[] { choice }, fired);
        if (choice == 1)
        {
            True(RunUntil(() => label.text.EndsWith("\nПока"), 300));
            RunFrames(5);
            Equal(1f, fade.alpha);
            Key(K.Space);
        }
        Equal((0f, (V?)null), (fade.alpha, UI.LockVillager));
        DoesNotContain("Dialogue", hero.PlayerStats.DisarmDebuff);
        NoErrors();
    }

    [Theory] // custom condition, then NPC stage, then exact game stage, then the GameStage.Default entry
    [InlineData(G.FirstAct, S.Nofing, true, "act")]
    [InlineData(G.SecondAct, S.Nofing, true, "default")]
    [InlineData(G.FirstAct, S.FirstActReady, true, "stage")]
    [InlineData(G.FirstAct, S.FirstActReady, false, "custom")]
    public void DialogueFactory_Priority(G game, S npc, bool orderDone, string expected)
    {
        const V v = V.RoyalGuardDealer;
        Scene(game, () =>
        {
            Cond(("noCompletedTasks", Dlg(v, "custom")));
            Add(defaults, v, Entry(Dlg(v, "default"), g: G.Default), Entry(Dlg(v, "act"), g: G.FirstAct));
            Add(stages, v, Entry(Dlg(v, "stage"), S.FirstActReady));
        });
        gs.SetNpcStageToVillage(v, npc);
        if (orderDone) hero.PlayerQuest.AddQuest(new Quest { needKill = 1, currentKill = 1, questProgressType = P.Completed });
        Equal(expected, DialogueFactory.Instance.GetCurrentDialogue(v).name);
    }

    [Theory] // each override only in its own case and stage
    [InlineData(V.Bard, S.BardWaitGitare, false, "no guitar")]
    [InlineData(V.Bard, S.BardWaitGitare, true, "regular")]
    [InlineData(V.Bard, S.BardNeedMuse, false, "regular")]
    [InlineData(V.BanditTaunt, S.BanditTauntNeedHelp, true, "dead")]
    [InlineData(V.BanditTaunt, S.BanditTauntNeedHelp, false, "regular")]
    [InlineData(V.RoyalGuard, S.RoyalGuardPrisonerFirst, true, "dead")]
    [InlineData(V.RoyalGuard, S.RoyalGuardPrisonerFirstFind, true, "regular")]
    public void AdditionalDialogConditions_Overrides(V v, S s, bool flag, string expected)
    {
        var guitar = Item("guitar");
        Scene(G.FirstAct, () =>
        {
            Cond(("gitareItem", guitar), ("gitareNotFoundDialogueObject", Dlg(v, "no guitar")), ("banditTauntNeedHelpDead", Dlg(v, "dead")), ("royalGuardPrisonerFirstDead", Dlg(v, "dead")));
            Add(stages, v, Entry(Dlg(v, "regular"), s));
        });
        gs.SetNpcStageToVillage(v, s);
        Set(gs, "isDeadInTutorial", flag && v != V.Bard);
        if (flag && v == V.Bard) hero.PlayerInventoryNew.AddItem(guitar, 0);
        Equal(expected, DialogueFactory.Instance.GetCurrentDialogue(v).name);
    }

    [Fact] // same-enemy orders merge (targets and rewards add, kills kept, back in progress), also on load
    public void PlayerQuest_Merging()
    {
        Scene(G.FirstAct, KillsCounted);
        var pq = hero.PlayerQuest;
        pq.AddQuest(new Quest { needKill = 2, rewardCoins = 3, rewardExp = 4 });
        Kill(); Kill(); Kill();
        var q = Single(pq.Quests);
        Equal((2, P.Completed), (q.currentKill, q.questProgressType));
        pq.AddQuest(new Quest { needKill = 1, rewardCoins = 5, rewardExp = 6 });
        Same(q, Single(pq.Quests));
        Equal((3, 2, 8, 10, P.Progress), (q.needKill, q.currentKill, q.rewardCoins, q.rewardExp, q.questProgressType));
        Kill();
        Equal(P.Completed, q.questProgressType);
        var fresh = new GameObject("Other").AddComponent<PlayerQuest>();
        fresh.LoadFromQuestsData(pq.MakeQuestsData().Concat(pq.MakeQuestsData()).ToList());
        var m = Single(fresh.Quests);
        Equal((6, 3, 16, 20, P.Progress), (m.needKill, m.currentKill, m.rewardCoins, m.rewardExp, m.questProgressType));
    }

    [Theory] // board hover + E, accept, kills counted, hand-in pays coins and XP (issue 10 slip 7)
    [InlineData(V.RoyalGuardDealer)]
    [InlineData(V.InnKeeper)]
    public void J17_OrderBoard(V payer)
    {
        QuestsOrderInteract board = null;
        GameObject p = null;
        Scene(G.FirstAct, () =>
        {
            KillsCounted();
            var go = new GameObject("Board", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(QuestsOrderInteract), typeof(QuestVillagerController));
            go.transform.position = new Vector3(-3, 0);
            board = go.GetComponent<QuestsOrderInteract>();
            board.questTable = Child(go, "Table", typeof(RectTransform));
            board.questTable.SetActive(false);
            board.questBtn = Enumerable.Range(0, 3).Select(i =>
            {
                var b = Child(board.questTable, "Order" + i, typeof(RectTransform), typeof(Button));
                b.SetActive(false);
                b.GetComponent<Button>().onClick.AddListener(() => board.AcceptQuest(i));
                T C<T>(string n) => Child(b, n, typeof(RectTransform), typeof(T)).GetComponent<T>();
                return new QuestUI { questBtn = b, goldText = C<TextMeshProUGUI>("G"), expText = C<TextMeshProUGUI>("E"), killsText = C<TextMeshProUGUI>("K"), spriteEnemy = C<Image>("I") };
            }).ToArray();
            Set(board, "_quests", new Quest[3]);
            Set(go.GetComponent<QuestVillagerController>(), "questMarks", new QuestMark[0]);
            World.Wire(go);
            p = NPC(payer, 3, payer == V.InnKeeper ? typeof(InnKeeperVillage) : typeof(RoyalGuardDealerVillage));
            Says(p.transform, S.Nofing, "сдать", p.TryGetComponent(out InnKeeperVillage inn) ? inn.HandOverQuests : p.GetComponent<RoyalGuardDealerVillage>().HandOverQuests);
        });
        Frame();
        var slot = board.questBtn.First(s => s.questBtn.activeSelf);
        int gold = int.Parse(slot.goldText.text), exp = int.Parse(slot.expText.text), kills = int.Parse(slot.killsText.text);
        Hover(board);
        Key(K.E);
        True(board.questTable.activeSelf);
        slot.questBtn.GetComponent<Button>().onClick.Invoke();
        False(slot.questBtn.activeSelf);
        var q = Single(hero.PlayerQuest.Quests);
        Equal((kills, gold, exp), (q.needKill, q.rewardCoins, q.rewardExp));
        for (var i = 0; i < kills; i++)
        {
            Equal(P.Progress, q.questProgressType);
            Kill();
        }
        Equal(P.Completed, q.questProgressType);
        Equal("1. сдать", Talk(p.transform));
        Equal((gold, exp), (Coins, Exp));
        Empty(hero.PlayerQuest.Quests);
        NoErrors();
    }

    [Fact] // LinearPath to the board, wait, walk home
    public void J16_Blacksmith()
    {
        BlacksmithVillage bs = null;
        Transform home = null, spot = null;
        Scene(G.NewGame, () =>
        {
            var go = NPC(V.Blacksmith, 2, typeof(LinearPath), typeof(BlacksmithVillage));
            bs = go.GetComponent<BlacksmithVillage>();
            Set(go.GetComponent<LinearPath>(), "path", new[] { home = At(2, 0), spot = At(6, 2) });
            Set(go.GetComponent<LinearPath>(), "speed", 2f);
            Says(bs, S.BlacksmithShowOrderTable, "bs1", bs.GoToOrderTable);
            Says(bs, S.BlacksmithWithBoard, "bs2", bs.GoToHome);
        });
        Prologue();
        Equal("SideQuestReady", Mark(bs));
        Talk(bs);
        Equal((S.BlacksmithCommingToBoard, "QuestWaiting"), (St(V.Blacksmith), Mark(bs)));
        True(RunUntil(() => St(V.Blacksmith) == S.BlacksmithWithBoard, 600));
        True(Near(bs, spot, 0.1f));
        Equal("MainQuestComplete", Mark(bs));
        Equal("1. bs2", Talk(bs));
        Equal((S.Nofing, No), (St(V.Blacksmith), Mark(bs)));
        True(RunUntil(() => bs.GetComponent<LinearPath>().isFinish() && Near(bs, home, 0.1f), 600));
        NoErrors();
    }

    [Fact] // search accepted, no guitar yet, guitar for boots, coins, XP; the muse 180 s later
    public void J16_Bard()
    {
        DefaultItem guitar = Item("guitar"), boots = Item("boots");
        BardVillage bard = null;
        Scene(G.NewGame, () =>
        {
            Cond(("gitareItem", guitar), ("gitareNotFoundDialogueObject", Dlg(V.Bard, "нет гитары")));
            bard = NPC(V.Bard, 2, typeof(BardVillage)).GetComponent<BardVillage>();
            Set(bard, "gitareItem", guitar);
            Set(bard, "bootsOfSpeed", boots);
            Says(bard, S.AfterTutorialPrologue, "bard1", bard.YesShowGitare);
            Says(bard, S.BardWaitGitare, "bard2", bard.FindGitare, bard.FoundGuitar);
            Says(bard, S.BardNeedMuse, "bard3", bard.FindMuse);
        });
        Prologue();
        Equal("SideQuestReady", Mark(bard));
        Talk(bard);
        Equal((S.BardWaitGitare, "QuestWaiting"), (St(V.Bard), Mark(bard)));
        Equal("1. нет гитары", Talk(bard));
        hero.PlayerInventoryNew.AddItem(guitar, 0);
        Equal("1. bard2", Talk(bard));
        Equal((false, true, 25, 20, S.Nofing, No), (Has(guitar), Has(boots), Coins, Exp, St(V.Bard), Mark(bard)));
        RunFrames(170, 1f);
        Equal(S.Nofing, St(V.Bard));
        RunFrames(10, 1f);
        Equal((S.BardNeedMuse, "SideQuestReady"), (St(V.Bard), Mark(bard)));
        Talk(bard);
        Equal((S.BardFindMuse, "QuestWaiting"), (St(V.Bard), Mark(bard)));
        NoErrors();
    }

    [Theory] // fireball book (or no room); one magic hit on the dummy ends the lesson
    [InlineData(false)]
    [InlineData(true)]
    public void J16_RedMage(bool bagFull)
    {
        var book = Item("book");
        MageRedVillage mage = null;
        TrainingDummy dummy = null;
        Scene(G.NewGame, () =>
        {
            mage = NPC(V.MageRed, 2, typeof(MageRedVillage), typeof(SpeechBubbleDialogue)).GetComponent<MageRedVillage>();
            Set(mage, "fireballBook", book);
            Says(mage, S.AfterTutorialPrologue, "mage1", mage.GiveFireballBook);
            dummy = World.Wire(new GameObject("Dummy", typeof(Animator), typeof(TrainingDummy))).GetComponent<TrainingDummy>();
            World.Listen(mage.gameObject, "onDamageMagicEvent", mage.FireballWasLearned);
        });
        Prologue();
        for (var i = 0; bagFull && i < 6; i++) hero.PlayerInventoryNew.AddItem(Item("junk" + i), 0);
        var stats = hero.PlayerStats;
        int wis = stats.WisdomPoints, intel = stats.IntellectPoints;
        Talk(mage);
        var bubble = Get<TMP_Text>(mage.GetComponent<SpeechBubbleDialogue>(), "monologText");
        True(RunUntil(() => bubble.text.EndsWith(bagFull ? "получишь книгу" : "атаковать мишень"), 900));
        Equal(!bagFull, Has(book));
        if (bagFull)
        {
            Equal((S.AfterTutorialPrologue, intel), (St(V.MageRed), stats.IntellectPoints));
            return;
        }
        Equal((S.MageWait, "QuestWaiting", intel + 1), (St(V.MageRed), Mark(mage), stats.IntellectPoints));
        dummy.Damage(10, D.Physical, 0);
        Equal(wis, stats.WisdomPoints);
        dummy.Damage(10, D.Magical, 0);
        dummy.Damage(10, D.Magical, 0);
        Equal((S.Nofing, No, wis + 1, true), (St(V.MageRed), Mark(mage), stats.WisdomPoints, gs.IsTaskCompleted(Task.HelloMagic)));
        NoErrors();
    }

    [Fact] // wait, attack (walk to the gathering place), defeat pays 150 coins, 500 XP; the journal follows
    public void J16_RoyalGuard()
    {
        RoyalGuardVillage guard = null;
        Transform gather = null, box = null;
        Scene(G.NewGame, () =>
        {
            var go = NPC(V.RoyalGuard, 2, typeof(RoyalGuardVillage), typeof(NavMeshHelper));
            guard = go.GetComponent<RoyalGuardVillage>();
            Set(guard, "gatheringPlace", gather = At(-4, 3));
            World.Listen(go, "onComingToPlace", guard.ComingToPlace);
            Says(guard, S.RoyalGuardPrisonerFirst, "g1", guard.RoyalGuardPrisonerFirstWaitPlayer);
            Says(guard, S.RoyalGuardPrisonerFirstWaitPlayer, "g2", guard.RoyalGuardPrisonerFirstAttack);
            QuestDescription D(S s, string t) => Set(Set(new QuestDescription(), "npcStage", s), "description", t);
            AddResource("Quests/RoyalGuard", World.Asset<QuestInfoScriptableObject>(("villager", V.RoyalGuard), ("descriptions", new[]
                { D(S.RoyalGuardPrisonerFirst, "Поговорите"), D(S.RoyalGuardPrisonerFirstWaitPlayer, "Ждёт"), D(S.RoyalGuardPrisonerFirstFind, "Найдите") })));
            var journal = World.Add<QuestsInfo>(new GameObject("Journal"), ("playerInstance", hero), ("royalGuardDealerQuest", World.Asset<QuestInfoScriptableObject>()),
                ("questInfoUIPrefab", World.Prefab("Entry", typeof(RectTransform), typeof(Image), typeof(TextMeshProUGUI), typeof(QuestInfoUI)).GetComponent<QuestInfoUI>()));
            box = World.Wire(journal.gameObject).transform.Find("questBox");
            World.Listen(journal.gameObject, "onQuestUpdateEvent", journal.UpdateQuestsInfo);
        });
        string Journal() => string.Join("|", Enumerable.Range(0, box.childCount).Select(i => box.GetChild(i).GetComponent<TMP_Text>().text));
        Prologue();
        Equal(("MainQuestReady", "Поговорите"), (Mark(guard), Journal()));
        Talk(guard);
        Equal((S.RoyalGuardPrisonerFirstWaitPlayer, S.RoyalGuardPrisonerFirstWaitPlayer, "QuestWaiting", "Ждёт"),
            (St(V.RoyalGuard), St(V.RoyalGuardHelper), Mark(guard), Journal()));
        Talk(guard);
        Equal((S.RoyalGuardPrisonerFirstFind, true, "Найдите"), (St(V.RoyalGuard), gs.IsFirstPrisonerQuest(), Journal()));
        True(RunUntil(() => Near(guard, gather, 0.5f), 600));
        guard.PrisonerFirstDefeat();
        Frame();
        Equal((150, 2, S.Nofing, No, "", false), (Coins, hero.PlayerStats.Level, St(V.RoyalGuard), Mark(guard), Journal(), gs.IsFirstPrisonerQuest()));
        Equal((true, S.AfterTutorialPrologue), (gs.IsTaskCompleted(Task.DefeatFirstPrisoner), St(V.InnKeeper)));
        NoErrors();
    }

    [Fact] // reel-in first, then the druid path; she walks to the grove
    public void J16_FishermanPriestess()
    {
        FishermanVillage fisher = null;
        PriestessVillage priestess = null;
        Transform grove = null;
        Scene(G.NewGame, () =>
        {
            fisher = NPC(V.Fisherman, 2, typeof(FishermanVillage)).GetComponent<FishermanVillage>();
            priestess = NPC(V.Priestess, -2, typeof(PriestessVillage), typeof(NavMeshHelper)).GetComponent<PriestessVillage>();
            Set(priestess, "forestPosition", grove = At(-6, 4));
            Says(fisher, S.AfterTutorialPrologue, "fish1", fisher.StartDruidGrove);
            Says(priestess, S.FirstActReady, "pr1", priestess.GoToForest);
        });
        Prologue();
        var rod = fisher.GetComponent<Animator>();
        True(rod.GetBool("Fishing"));
        Hover(fisher);
        Key(K.E);
        RunFrames(90);
        Equal((0, true), (Choices.Length, rod.GetBool("CatchFish")));
        Equal("1. fish1", Talk(fisher));
        Equal((S.FirstAct, No, S.FirstActReady, "MainQuestReady"), (St(V.Fisherman), Mark(fisher), St(V.Priestess), Mark(priestess)));
        Talk(priestess);
        Equal((true, S.PriestessComing, No), (gs.IsDruidQuest, St(V.Priestess), Mark(priestess)));
        True(RunUntil(() => Near(priestess, grove), 900));
        NoErrors();
    }

    [Fact] // greeting; bandit to the forest, bow, 40 coins, 50 XP; with the prisoner done the inn keeper sends to the boss, pays 200
    public void J16_BanditTauntInnKeeper()
    {
        var bow = Item("bow");
        BanditTauntVillage bandit = null;
        InnKeeperVillage inn = null;
        Transform first = null, forest = null;
        Scene(G.NewGame, () =>
        {
            var go = NPC(V.BanditTaunt, 2, typeof(BanditTauntVillage), typeof(NavMeshHelper));
            bandit = go.GetComponent<BanditTauntVillage>();
            Set(bandit, "firstVisitPosition", first = At(3, -2));
            Set(bandit, "forestPosition", forest = At(7, 3));
            Set(bandit, "bowItem", bow);
            Says(bandit, S.BanditTauntNeedHelp, "bt1", bandit.AcceptInviteToHelp);
            Says(bandit, S.BanditTauntAfterQuest, "bt2", bandit.GiveItemAfterQuest);
            inn = NPC(V.InnKeeper, -3, typeof(InnKeeperVillage)).GetComponent<InnKeeperVillage>();
            Says(inn, S.AfterTutorialPrologue, "inn1", inn.Hello);
            Says(inn, S.FirstAct, "inn2", inn.StartFirstActBoss);
            Says(inn, S.FirstActComplete, "inn3", inn.EndFirstActBoss);
        });
        Prologue();
        gs.CompletedTasks.Add(Task.DefeatFirstPrisoner);
        Equal((true, "MainQuestReady", "SideQuestComplete"), (Near(bandit, first, 0f), Mark(bandit), Mark(inn)));
        Equal("1. inn1", Talk(inn));
        Equal((S.Nofing, No), (St(V.InnKeeper), Mark(inn)));
        Talk(bandit);
        Equal((true, S.BanditTauntCommingForest, "QuestWaiting"), (gs.IsBanditTauntQuest(), St(V.BanditTaunt), Mark(bandit)));
        True(RunUntil(() => Near(bandit, forest), 900));
        gs.GoToPortal();
        gs.BanditsEscaped();
        Equal((false, S.BanditTauntAfterQuest, "MainQuestComplete", true), (gs.IsBanditTauntQuest(), St(V.BanditTaunt), Mark(bandit), gs.IsVillagerActive(V.BanditSlingshot)));
        Equal("1. bt2", Talk(bandit));
        Equal((40, 50, true, S.Nofing, No), (Coins, Exp, Has(bow), St(V.BanditTaunt), Mark(bandit)));
        Equal((G.FirstAct, S.FirstAct, "MainQuestReady"), (gs.GameStage, St(V.InnKeeper), Mark(inn)));
        Equal("1. inn2", Talk(inn));
        Equal((G.FirstActReady, S.FirstActReady, "QuestWaiting"), (gs.GameStage, St(V.InnKeeper), Mark(inn)));
        gs.FirstActBossEnd();
        Equal((G.SecondAct, "MainQuestComplete", true), (gs.GameStage, Mark(inn), gs.IsVillagerActive(V.Dwarf)));
        Equal("1. inn3", Talk(inn));
        Equal((240, S.Nofing, No), (Coins, St(V.InnKeeper), Mark(inn)));
        NoErrors();
    }

    static void Trigger<T>(float x) where T : Component
    {
        var go = new GameObject("T", typeof(BoxCollider2D), typeof(T));
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        go.transform.position = new Vector3(x, 0);
        World.Wire(go);
    }

    [Fact] // trigger: the captain stops fighting, walks up and talks; prologue end sets the story; the secret exit to "Credits"
    public void J2_TutorialPrologue()
    {
        WarriorCore captain = null;
        Scene(G.NewGame, () =>
        {
            RegisterScene("Credits", () => { });
            var go = NPC(V.RoyalGuard, 0, typeof(TutorialPaladinVillage), typeof(NavMeshHelper), typeof(Unit), typeof(HealthBar), typeof(WarriorCore));
            go.transform.position = new Vector3(-1, -4);
            captain = Fighter(go, V.RoyalGuard, true);
            var paladin = go.GetComponent<TutorialPaladinVillage>();
            Set(go.GetComponent<NavMeshHelper>(), "stopDistance", 1f);
            World.Listen(go, "OnArrivedPlace", paladin.TalkWithPlayer);
            Trigger<QuestTrigger>(1.5f);
            World.Listen(go, "onTriggerEnter", paladin.StopFight);
            Trigger<EscapeFromTutorial>(-1.5f);
            Says(go.transform, S.AfterTutorialPrologue, "капитан", () => gs.TutorialPrologueEnd(false));
        }, "Tutorial");
        Frame();
        var bar = Get<GameObject>(Get<HealthBar>(captain, "healthBar"), "healthBar");
        True(bar.activeSelf);
        Press(K.D);
        True(RunUntil(() => !Get<bool>(captain, "isWarrior"), 120));
        Release(K.D);
        Equal(("Найдите капитана и поговорите с ним", false), (Get<TMP_Text>(PlayerModalInfo.Instance, "message").text, bar.activeSelf));
        True(RunUntil(() => Choices.Length > 0, 900));
        True(Vector2.Distance(captain.transform.position, hero.transform.position) <= 1f);
        Equal(new[] { "1. капитан" }, Choices);
        Key(K.Alpha1);
        Equal((G.TutorialPrologueEnd, false), (gs.GameStage, gs.IsDeadInTutorial));
        foreach (var (v, st, m) in new (V, S, M?)[]
        {
            (V.InnKeeper, S.AfterTutorialPrologue, M.SideQuestComplete), (V.RoyalGuardHelper, S.RoyalGuardPrisonerFirst, null), (V.VillagerFemale, S.Nofing, null),
            (V.Blacksmith, S.BlacksmithShowOrderTable, M.SideQuestReady), (V.BanditTaunt, S.BanditTauntNeedHelp, M.MainQuestReady),
            (V.Bard, S.AfterTutorialPrologue, M.SideQuestReady), (V.MageRed, S.AfterTutorialPrologue, M.SideQuestReady),
            (V.RoyalGuard, S.RoyalGuardPrisonerFirst, M.MainQuestReady), (V.Fisherman, S.AfterTutorialPrologue, M.MainQuestReady),
        })
            Equal((v, st, m), (v, St(v), gs.GetVillageQuestStageByVillagerType(v)?.QuestMarkType));
        True(gs.IsVillagerActive(V.BanditTaunt) && gs.IsVillagerActive(V.RoyalGuard));
        Equal("MainQuestReady", Mark(captain));
        Press(K.A);
        True(RunUntil(() => SceneManager.GetActiveScene().name == "Credits", 300));
        Release(K.A);
        True(gs.IsEscapeFromTutorial);
        NoErrors();
    }

    [Theory] // joins by dialogue, follows, fights; dismissed by the override dialogue, gone at the next scene change
    [InlineData(V.Dwarf)]
    [InlineData(V.BanditSlingshot)]
    public void J25_Companion(V v)
    {
        CompanionAbstract pal = null;
        var news = new List<string>();
        Scene(G.SecondAct, () =>
        {
            RegisterScene("Forest", () => { });
            var bye = Dlg(v, "прощай");
            Cond(("dwarfNoLongerCompanion", bye), ("slingshotNoLongerCompanion", bye));
            var go = NPC(v, 3, v == V.Dwarf ? typeof(DwarfVillage) : typeof(BanditSlingshotVillager), typeof(NavMeshAgent), typeof(Unit), typeof(HealthBar), typeof(WarriorCore));
            Fighter(go, v);
            pal = go.GetComponent<CompanionAbstract>();
            Says(pal, S.Nofing, "за мной", pal.SetPlayerAsLeader);
            Respond(pal, bye, pal.UnsetPlayerAsLeader);
            World.Listen<VillagerTypeEntity>(go, "onNewCompanionJoin", e => news.Add("join " + e.VillagerType));
            World.Listen<VillagerTypeEntity>(go, "onNoLongerCompanion", e => news.Add("left " + e.VillagerType));
        });
        Get<List<V>>(gs, "activeVillagerTypes").Add(v);
        Equal("1. за мной", Talk(pal));
        Equal(hero.transform, pal.WarriorCore.SquadLeader);
        hero.transform.position = new Vector3(-4, 2);
        RunFrames(240);
        True(Vector2.Distance(pal.transform.position, hero.transform.position) <= 1.3f);
        Foe foe = null;
        Build(() =>
        {
            foe = new GameObject("Foe", typeof(CircleCollider2D)) { layer = LayerMask.NameToLayer("Enemy") }.AddComponent<Foe>();
            foe.transform.position = pal.transform.position + new Vector3(0.8f, 0);
        });
        True(RunUntil(() => foe.hurt > 0, 300));
        Equal(7f, foe.hurt);
        Equal("1. прощай", Talk(pal));
        Null(pal.WarriorCore.SquadLeader);
        Equal(new[] { "join " + v, "left " + v }, news);
        var at = pal.transform.position;
        hero.transform.position = new Vector3(5, -3);
        RunFrames(120);
        Equal(at, pal.transform.position);
        SceneManager.LoadScene("Forest");
        Frame();
        True(pal == null);
        NoErrors();
    }
}
