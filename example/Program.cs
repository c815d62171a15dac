// The start: Unity's part for a slice of the village. Registers a "Village" scene built from the game's classes (World),
// loads it, feeds scripted input frame by frame and prints what the game's code does (Debug.Log lines as they come,
// and what the stand-in records: positions, HP, coins, sounds, scene, dialogue text, popups).
using System;
using System.Collections.Generic;
using System.Linq;
using Element;
using Enum;
using NewInventorySystem;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

// Runs a scripted playthrough of a small village scene and prints only what changes. It builds
// item and dialogue assets and registers a scene builder that creates the managers, the hero, an
// apple pickup, a blacksmith with a path, an enemy with a coin drop, and a trader with a one-slot
// shop. It then loads the scene and drives it with keys, mouse and clicks, one frame at a time.
// The locals hero, enemy, blacksmith, trader, pickup and shopSlot stay null until LoadScene runs
// the builder. The process returns 0 when no Error or Exception was logged, else 1.
World.Reset();
// Set after Reset, because Reset turns EchoLog off.
Host.EchoLog = true;
var sword = World.Sword(damage: 10);
var apple = World.Asset<DefaultItem>(("nameItem", "Яблоко"), ("guidItem", "apple"), ("isStacked", true), ("price", 1));
var potion = World.Asset<DefaultItem>(("nameItem", "Зелье лечения"), ("guidItem", "potion"), ("price", 5));
// Builds a dialogue asset whose responses carry only their text. The name replaces the type name
// that Asset gives every asset, so the two dialogues can be told apart.
DialogueObject Talk(string name, VillagerType who, string[] lines, params string[] answers)
{
    var d = World.Asset<DialogueObject>(("villagerType", who), ("dialogue", lines), ("responses",
        answers.Select(a => Host.Set(new Response(), "responseText", a)).ToArray()));
    d.name = name;
    return d;
}
// Two lines and two answers. Only the first answer gets an event, through the single ResponseEvent
// that Villager makes.
var boardTalk = Talk("BlacksmithBoard", VillagerType.Blacksmith, new[] { "Заказы я теперь вешаю на доску.", "Показать, где она?" },
    "Покажи доску заказов", "Потом");
var shopTalk = Talk("Trader", VillagerType.VillagerFemale, new[] { "Свежий товар!" }, "Покажи товары", "Нет, спасибо");

// Every component of type T on any live object, searched anew on each call.
IEnumerable<T> All<T>() => GameObject.AllLive().SelectMany(g => g.GetComponents<T>());
// Assigned inside the scene builder. The villager callbacks read blacksmith and trader only when
// an answer is picked, which is after they are set.
PlayerInstance hero = null;
EnemyCore enemy = null;
GameObject blacksmith = null, trader = null, pickup = null;
InventoryItem shopSlot = null;
// Makes a talking villager: a trigger collider, the DialogueVillage type, and a
// DialogueResponseEvents whose events array holds one entry, so answer 1 runs onFirstAnswer. Wire
// runs last and fills only fields that are still empty.
GameObject Villager(VillagerType type, Vector2 at, DialogueObject talk, UnityAction onFirstAnswer)
{
    var go = new GameObject(type.ToString());
    go.transform.position = at;
    go.AddComponent<CircleCollider2D>().isTrigger = true;
    go.AddComponent<SpriteRenderer>();
    go.AddComponent<Animator>();
    World.Add<DialogueVillage>(go, ("villagerType", type));
    // The UnityEvent is given here so AddListener has an instance to add to.
    var answer = Host.Set(new ResponseEvent(), "onPickedResponse", new UnityEvent());
    answer.OnPickedResponse.AddListener(onFirstAnswer);
    World.Add<DialogueResponseEvents>(go, ("dialogueObject", talk), ("events", new[] { answer }));
    return World.Wire(go);
}

Host.RegisterScene("Village", () =>
{
    var settings = World.Managers(GameStage.FirstAct, sword, apple, potion);
    // As the save holds it: the blacksmith is about to show the order board.
    Host.Set(settings, "villageType", new List<VillageDialogueStage> { new(VillagerType.Blacksmith, NPCStage.BlacksmithShowOrderTable) });
    // Single throws unless exactly one DialogueFactory exists; Managers adds one. The blacksmith
    // at BlacksmithShowOrderTable gets boardTalk and the trader at Nofing gets shopTalk, matching
    // the stage stored just above.
    Host.Set(All<DialogueFactory>().Single(), "VillageStageDialogues", new List<VillageDialogue>
    {
        new() { villagerType = VillagerType.Blacksmith, dialogues = { Host.Set(Host.Set(new Dialogue(), "npcStage", NPCStage.BlacksmithShowOrderTable), "dialogueObject", boardTalk) } },
        new() { villagerType = VillagerType.VillagerFemale, dialogues = { Host.Set(Host.Set(new Dialogue(), "npcStage", NPCStage.Nofing), "dialogueObject", shopTalk) } },
    });
    hero = World.Hero(Vector2.zero);
    World.Equip(hero, sword);
    // Five coins at start, equal to the potion's price of 5.
    Host.Set(hero.GetComponent<PlayerInventoryNew>(), "currentCoin", 5);

    pickup = new GameObject("Apple");
    pickup.transform.position = new Vector2(1.2f, 0);
    pickup.AddComponent<CircleCollider2D>().isTrigger = true;
    // The pickup lies at x 1.2. The hero later walks right to x 0.6 before pressing E.
    World.Wire(World.Add<DroppedItemIteract>(pickup, ("item", apple), ("count", 1), ("interactType", InteractType.PickUp)).gameObject);

    // Two path points: the blacksmith starts at (2, 0.6) and walks 1.9 units up to (2, 2.5) at
    // speed 1.5, about 1.27 seconds.
    var board = new[] { new Vector2(2f, 0.6f), new Vector2(2f, 2.5f) }.Select(p => new GameObject("BoardPath") { transform = { position = p } }.transform).ToArray();
    blacksmith = Villager(VillagerType.Blacksmith, board[0].position, boardTalk, () => blacksmith.GetComponent<BlacksmithVillage>().GoToOrderTable());
    World.Add<LinearPath>(blacksmith, ("path", board), ("speed", 1.5f));
    // BlacksmithVillage is added after Villager already wired the object, so the object is wired
    // again; fields set the first time are left alone.
    World.Wire(World.Add<BlacksmithVillage>(blacksmith).gameObject);

    // 120 experience is more than the 100 the hero needs at level 1.
    enemy = World.Enemy(new Vector2(5.5f, 0), hp: 30, experience: 120);
    // The dungeon generator's drop response spawns the coin (only that part of it is used here).
    var coinPrefab = Host.CreatePrefab("Coin", typeof(CircleCollider2D), typeof(DropedItems));
    coinPrefab.GetComponent<CircleCollider2D>().isTrigger = true;
    var drops = World.Add<DungeonGeneratorCustom>(new GameObject("Drops"), ("dropedItem", coinPrefab.GetComponent<DropedItems>()));
    // Disabled so the generator runs none of its own frame callbacks. The listener below still
    // calls its drop response directly.
    drops.enabled = false;
    World.Listen<DropEntity>(drops.gameObject, "OnEnemyDropEvent", drops.OnEnemyDropEventResponse);

    trader = Villager(VillagerType.VillagerFemale, new Vector2(-1.5f, -0.5f), shopTalk, () => trader.GetComponent<MerchantInteract>().Interact());
    // A radius of 1 covers the hero once it stops at x -0.9, 0.6 units from the trader at x -1.5.
    trader.GetComponent<CircleCollider2D>().radius = 1f;
    var shop = new GameObject("Shop", typeof(RectTransform));
    shopSlot = Host.Child(shop, "ShopSlot", typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(InventoryItem), typeof(PointerClickShop)).GetComponent<InventoryItem>();
    // The slot is wired before it receives the potion, and it is the only shop item InventoryShop
    // lists.
    World.Add<InventoryShop>(shop, ("shopItems", new[] { World.Wire(shopSlot.gameObject).GetComponent<InventoryItem>() }));
    shopSlot.Item = potion;
    shopSlot.Count = 1;
    // Hidden until MerchantInteract opens it.
    shop.SetActive(false);
    World.Add<MerchantInteract>(trader).shop = shop.GetComponent<InventoryShop>();
});

// What the stand-in records, printed when it changes.
var seen = new Dictionary<string, string>();
// Index of the next AudioSource.Log entry to print.
int sounds = 0;
// Popups already announced. A popup leaves the set once it is inactive, so a pooled popup shown
// again is announced again.
var popups = new HashSet<Object>();
// Prefixes the game time padded to five characters, e.g. [ 1.25].
void Say(string line) => Console.WriteLine($"[{Time.time,5:0.00}] {line}");
// Prints a label only when its value changes, and skips null. A first value of empty or "-" is
// stored silently, so hidden tooltips and empty lists at start make no line. A later change back
// to "-" is printed.
void Watch(string label, string value)
{
    if (value == null || seen.GetValueOrDefault(label) == value) return;
    var first = !seen.ContainsKey(label);
    seen[label] = value;
    if (first && value is "" or "-") return;
    Say($"{label}: {value}");
}
string Text(GameObject go) => go.GetComponent<TMP_Text>().text;
void Observe()
{
    Watch("scene", SceneManager.GetActiveScene().name);
    // Everything below needs the hero, which exists only after the scene builder has run.
    if (hero == null) return;
    var inv = hero.PlayerInventoryNew;
    Watch("hero HP", $"{hero.Unit.CurrentHp}/{hero.PlayerStats.TotalHealth}");
    Watch("coins", inv.CurrentCoin.ToString());
    Watch("level", $"{hero.PlayerStats.Level} (XP {hero.PlayerStats.CurrentExperience}/{hero.PlayerStats.NeededExperience}, free points {hero.PlayerStats.FreeSkillPoints})");
    // StartsWith("Slot") takes the six bag slots Slot1..Slot6 and skips PrimarySlot, SecondarySlot
    // and ArmorSlot0..2. An empty bag reads "empty".
    Watch("bag", string.Join(", ", World.Tree(hero.gameObject).Where(g => g.name.StartsWith("Slot")).Select(g => g.GetComponent<InventoryItem>())
        .Where(s => s.Item != null).Select(s => $"{s.Item.Name} x{s.Count}").DefaultIfEmpty("empty")));
    Watch("weapon", $"{hero.PlayerAttack.CurrentWeaponType} ({inv.PrimarySlot.Item?.Name}), HUD icon {hero.GetComponentInChildren<PlayerStatusBar>().mainWeaponUI.sprite?.name}");
    var ui = DialogueManager.Instance.DialogueUI;
    // Read only once the typewriter stops, so half-typed text is not printed letter by letter.
    if (!ui.GetComponent<TypewriterEffect>().IsRunning) Watch("dialogue", ui.TextLabel.text?.Replace("\n", " "));
    // The prefix with "(" skips the template named plain ResponseButton.
    Watch("answers", string.Join(" | ", World.Tree(ui.gameObject).Where(g => g.name.StartsWith("ResponseButton(") && g.activeInHierarchy).Select(Text)));
    Watch("blacksmith", $"{GameSettings.Instance.GetActualNpcStage(VillagerType.Blacksmith)}, mark {GameSettings.Instance.GetVillageQuestStageByVillagerType(VillagerType.Blacksmith)?.QuestMarkType.ToString() ?? "none"}");
    Watch("coin on the floor", string.Join(", ", All<DropedItems>().Where(d => d.gameObject.activeInHierarchy).Select(d => $"{d.Coin} at {d.transform.position}")));
    Watch("enemy", enemy.IsDead ? "dead" : $"HP {Text(World.Tree(enemy.gameObject).First(g => g.name == "barText"))}");
    Watch("tooltip", TooltipSystem.Instance.tooltip.gameObject.activeSelf ? TooltipSystem.Instance.tooltip.headerField.text : "-");
    var modal = PlayerModalInfo.Instance;
    Watch("message", Host.Get<GameObject>(modal, "modal").activeSelf ? Host.Get<TMP_Text>(modal, "message").text : "-");
    // HashSet.Add returns false for a popup already announced, so each showing prints once.
    foreach (var p in All<ItemPopupView>().Where(p => p.gameObject.activeInHierarchy && popups.Add(p))) Say($"item popup: {Text(p.transform.GetChild(0).gameObject)}");
    foreach (var p in All<DamagePopup.DamagePopup>()) if (p.gameObject.activeInHierarchy && popups.Add(p)) Say($"damage number: {p.GetComponent<TMP_Text>().text}");
    popups.RemoveWhere(p => p is Component c && !c.gameObject.activeInHierarchy);
    // Prints each sound logged since the last call.
    for (; sounds < AudioSource.Log.Count; sounds++) Say($"sound: {AudioSource.Log[sounds].clip.name}");
}
// Checks until before each frame, so a condition that is already true runs no frame, and max caps
// the frame count. While the left button is held, the mouse follows the living enemy's screen
// position each frame, since the enemy moves.
void Run(Func<bool> until, int max = 600)
{
    for (var i = 0; i < max && !until(); i++)
    {
        if (enemy != null && !enemy.IsDead && Input.GetMouseButton(0)) Host.MoveMouse(Camera.main.WorldToScreenPoint(enemy.transform.position));
        Host.Frame();
        Observe();
    }
}
bool Typed() => !DialogueManager.Instance.DialogueUI.GetComponent<TypewriterEffect>().IsRunning;
bool Answers() => World.Tree(DialogueManager.Instance.gameObject).Any(g => g.name.StartsWith("ResponseButton(") && g.activeInHierarchy);
// Press, one frame, release; the next Run sees the release.
void Key(KeyCode key)
{
    Say($"> press {key}");
    Host.Press(key);
    Run(() => false, 1);
    Host.Release(key);
}
// Holds the key until the condition is met or 600 frames pass. It then gives two frames after the
// release before printing the position.
void Walk(KeyCode key, Func<bool> until)
{
    Say($"> hold {key}");
    Host.Press(key);
    Run(until);
    Host.Release(key);
    Run(() => false, 2);
    Say($"hero at {hero.transform.position}");
}
// Moves the mouse onto the object and gives two frames for hover effects such as tooltips.
void PointAt(GameObject go)
{
    Say($"> mouse over {go.name}");
    Host.MoveMouse(Camera.main.WorldToScreenPoint(go.transform.position));
    Run(() => false, 2);
}

Say("> load Village");
SceneManager.LoadScene("Village");
// 30 frames for the newly loaded scene to settle.
Run(() => false, 30);

// Hovering first puts the apple's tooltip in the log before the pickup.
PointAt(pickup);
Walk(KeyCode.D, () => hero.transform.position.x >= 0.6f);
Run(() => false, 2);
Key(KeyCode.E);

Walk(KeyCode.D, () => hero.transform.position.x >= 1.5f);
PointAt(blacksmith);
Key(KeyCode.E);
// Waits until typing stops and a dialogue value has been recorded.
Run(() => Typed() && seen.ContainsKey("dialogue"));
Run(() => false, 5);
// Space moves past the text, then the next Run waits for the answer buttons.
Key(KeyCode.Space);
Run(Answers);
// Answer 1 runs GoToOrderTable through the ResponseEvent. The next Run waits up to 300 frames for
// the path to finish.
Key(KeyCode.Alpha1);
Run(() => blacksmith.GetComponent<LinearPath>().isFinish(), 300);
Run(() => false, 5);
Say($"blacksmith at {blacksmith.transform.position}");

// At x 3.4 the enemy at x 5.5 is 2.1 away, inside its view radius of 3.
Walk(KeyCode.D, () => hero.transform.position.x >= 3.4f);
Say("> hold left mouse on the enemy");
Host.PressMouse(0);
// Up to 1200 frames of holding, with Run re-aiming the mouse each frame.
Run(() => enemy.IsDead, 1200);
Host.ReleaseMouse(0);
Say($"enemy fell at {enemy.transform.position}, hero at {hero.transform.position}");
// 60 frames for the drop and its effects to show.
Run(() => false, 60);

Walk(KeyCode.A, () => hero.transform.position.x <= -0.9f);
PointAt(trader);
Key(KeyCode.E);
Run(Answers);
Key(KeyCode.Alpha1);
Say($"shop open: {shopSlot.gameObject.activeInHierarchy}, slot {shopSlot.Item.Name} for {shopSlot.Item.Price}");
Say("> click the shop slot");
// Two separate clicks, each followed by 30 frames, so the log shows what each click changes.
EventSystem.Click(shopSlot.gameObject, PointerEventData.InputButton.Left);
Run(() => false, 30);
Say("> click the shop slot again");
EventSystem.Click(shopSlot.gameObject, PointerEventData.InputButton.Left);
Run(() => false, 30);
// Walking up to y 1.5 takes the hero away from the trader before the shop's state is printed.
Walk(KeyCode.W, () => hero.transform.position.y >= 1.5f);
Say($"shop open: {shopSlot.gameObject.activeInHierarchy}");

// Exit code 1 when any Error or Exception was logged.
var errors = Host.Logs.Where(l => l.type is LogType.Exception or LogType.Error).ToList();
Say(errors.Count == 0 ? "done, no errors" : $"done, {errors.Count} errors");
return errors.Count == 0 ? 0 : 1;
