// The host's part shared by the example and the tests: what a Unity scene and its assets would hold, built from the
// game's own classes. Call builders inside Host.Build or a scene builder (Awake/OnEnable wait until it returns).
// Events: every event-channel field left empty is filled by Wire with the shared asset World.Events[fieldName]
// (one asset per field name, so PlayerStats.onWeaponChangeEvent and PlayerAttack.onWeaponChangeEvent are one channel;
// a same-named field of another event type gets "fieldName/TypeName"). World.Event<T>(name) gets or makes one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DamagePopup;
using Enum;
using Events;
using NewInventorySystem;
using Player;
using SaveSystem;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Void = Events.UnityEvent.Void;

/// <summary>
/// Builds the game's scenes and assets in code. Asset, Add and Put create objects and set their
/// fields by name, and Wire then fills every serialized object reference still empty, so builders
/// set what matters first and call Wire after. Event channels are shared through the Events
/// dictionary, keyed by field name and read by both Wire and Listen, so a listener added by Listen
/// hears what a wired component raises under the same name. Hero, Enemy, Sword, Equip and Managers
/// assemble the player, a melee enemy, a sword and the shared managers from these pieces. Reset
/// clears the dictionary, game statics and the sound log between runs.
/// </summary>
public static class World
{
    /// <summary>
    /// DeclaredOnly makes Wire walk the base types itself, so private fields of base classes are
    /// seen, and each field is seen once.
    /// </summary>
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    /// <summary>
    /// Game is the assembly holding the game's classes. Stand is the assembly defining
    /// UnityEngine.Object, and Wire creates new components only of types from it.
    /// </summary>
    static readonly Assembly Game = typeof(PlayerInstance).Assembly, Stand = typeof(Object).Assembly;

    /// <summary>
    /// Shared event channels by key: a field name, or "name/TypeName" when that name already holds
    /// another event type.
    /// </summary>
    public static readonly Dictionary<string, ScriptableObject> Events = new();

    /// <summary>A clean world: Host.Reset, fresh save folder, stand-in and game statics cleared, seeded Random.</summary>
    public static void Reset()
    {
        // Host.Reset comes first. EchoLog is then off, so callers that want echo set it
        // afterwards.
        Host.Reset();
        Host.EchoLog = false;
        Events.Clear();
        AudioSource.Log.Clear();
        // Seed 1 makes random rolls repeat from run to run.
        UnityEngine.Random.InitState(1);
        Lean.Localization.LeanLocalization.CurrentLanguage = "Russian";
        // A new temp folder on each reset, so no save from an earlier run is loaded.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "village-" + Guid.NewGuid().ToString("N"));
        ((IList)typeof(EventSystem).GetField("hovered", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        // Clears the game's static state. Generic type definitions are skipped because their
        // statics cannot be read, and const and readonly fields are kept. Object-typed statics
        // such as singleton instances become null and static dictionaries are emptied; other
        // static values keep theirs.
        foreach (var t in Game.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (f.IsLiteral || f.IsInitOnly) continue;
                else if (typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
                else if (f.GetValue(null) is IDictionary d) d.Clear();
    }

    public static T Asset<T>(params (string field, object value)[] fields) where T : ScriptableObject
    {
        var a = ScriptableObject.CreateInstance<T>();
        // The type name is the default name; callers such as Talk rename the asset.
        a.name = typeof(T).Name;
        foreach (var (f, v) in fields) Host.Set(a, f, v);
        return a;
    }

    /// <summary>Adds a component and sets its fields (the inspector).</summary>
    public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        // Always adds a new component. Put reuses one already there, as for components added
        // together with another.
        var c = go.AddComponent<T>();
        foreach (var (f, v) in fields) Host.Set(c, f, v);
        return c;
    }

    /// <summary>Sets fields of the object's component of type T (added if missing).</summary>
    public static T Put<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        foreach (var (f, v) in fields) Host.Set(c, f, v);
        return c;
    }

    public static T Event<T>(string name) where T : ScriptableObject => (T)Event(name, typeof(T));

    /// <summary>
    /// IsInstanceOfType lets an asset of a derived type serve a request for its base type. A
    /// mismatch moves the key to "name/TypeName", and a newly made asset is named after its key.
    /// </summary>
    static ScriptableObject Event(string name, Type type)
    {
        if (Events.TryGetValue(name, out var e) && !type.IsInstanceOfType(e)) name += "/" + type.Name;
        if (!Events.TryGetValue(name, out e)) (Events[name] = e = ScriptableObject.CreateInstance(type)).name = name;
        return e;
    }

    /// <summary>Fills every empty serialized reference of the game's components under root: event channels with
    /// World.Events, sprites, GameObject/Transform fields and UI/stand-in components with new child objects named after
    /// the field (or the component on the same object), game components with the one on the same object or under root.</summary>
    public static GameObject Wire(GameObject root)
    {
        // ToList takes the components before the loop, so objects created as children during
        // wiring are not wired themselves. Only MonoBehaviours from the game's assembly are
        // filled, and each type level up to MonoBehaviour is read.
        foreach (var c in Tree(root).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(c => c.GetType().Assembly == Game).ToList())
            for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    var ft = f.FieldType;
                    // Skips fields Unity would not serialize, fields that are not Objects, and
                    // fields already set. The cast to Object makes the comparison use Unity's
                    // equality, so a destroyed reference counts as empty.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && !f.IsDefined(typeof(SerializeField)) || !typeof(Object).IsAssignableFrom(ft)
                        || f.GetValue(c) as Object != null) continue;
                    object v = null;
                    // An event channel is looked up by the field's own name, so same-named fields
                    // on different components share one asset.
                    if (Base(ft, typeof(BaseGameEvent<>))) v = Event(f.Name, ft);
                    else if (ft == typeof(Sprite)) v = new Sprite(f.Name);
                    else if (ft == typeof(GameObject)) v = Host.Child(c.gameObject, f.Name, typeof(RectTransform));
                    else if (typeof(Transform).IsAssignableFrom(ft)) v = Host.Child(c.gameObject, f.Name, typeof(RectTransform)).transform;
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        // A component comes from the same object first. For game types it
                        // otherwise comes from the first match in Tree order under root, root
                        // first and depth first; types from other assemblies are not searched for.
                        v = c.gameObject.GetComponent(ft) is { } same && same != null ? same : ft.Assembly == Game ? Tree(root).Select(g => g.GetComponent(ft)).FirstOrDefault(x => x != null) : null;
                        var make = ft == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : ft;
                        // TMP_Text is abstract, so TextMeshProUGUI is made in its place; other
                        // abstract types stay empty.
                        if (v == null && ft.Assembly == Stand && !make.IsAbstract) v = Host.Child(c.gameObject, f.Name, typeof(RectTransform), make).GetComponent(make);
                    }
                    if (v != null) f.SetValue(c, v);
                }
        return root;
    }

    static bool Base(Type t, Type generic)
    {
        // True when any level of the base chain is a constructed form of the generic definition,
        // e.g. a class deriving from BaseGameEvent<Void>.
        for (; t != null; t = t.BaseType)
            if (t.IsGenericType && t.GetGenericTypeDefinition() == generic) return true;
        return false;
    }

    /// <summary>
    /// Root first, then each child subtree in order, depth first; inactive objects are included.
    /// </summary>
    public static IEnumerable<GameObject> Tree(GameObject g) =>
        new[] { g }.Concat(Enumerable.Range(0, g.transform.childCount).SelectMany(i => Tree(g.transform.GetChild(i).gameObject)));

    /// <summary>A listener component (VoidListener, IntListener…) on `on` for World.Events[eventName] (made if missing),
    /// as a scene wires an event response. Call inside a builder.</summary>
    public static Component Listen<T>(GameObject on, string eventName, UnityAction<T> response)
    {
        // Reuses a channel of that name whatever its type. Otherwise it makes one of the first
        // concrete game type deriving from BaseGameEvent<T>.
        var ev = Events.TryGetValue(eventName, out var e) ? e : Event(eventName, Game.GetTypes().First(t => !t.IsAbstract && typeof(BaseGameEvent<T>).IsAssignableFrom(t)));
        // The listener class name comes from the event class name, e.g. VoidEvent becomes
        // Events.Listener.VoidListener.
        var l = on.AddComponent(Game.GetType("Events.Listener." + ev.GetType().Name.Replace("Event", "Listener")));
        Host.Set(l, "gameEvent", ev);
        // The response event is built from the declared type of unityEventResponse on the
        // listener's base class, then cast to UnityEvent<T>.
        var uer = (UnityEvent<T>)Activator.CreateInstance(l.GetType().BaseType.GetField("unityEventResponse", All).FieldType);
        uer.AddListener(response);
        return Host.Set(l, "unityEventResponse", uer);
    }

    /// <summary>
    /// Wraps a parameterless response as a Void listener.
    /// </summary>
    public static Component Listen(GameObject on, string eventName, UnityAction response) => Listen<Void>(on, eventName, _ => response());

    public static GameObject Prefab(string name, params Type[] types) => Wire(Host.CreatePrefab(name, types));

    /// <summary>The persistent hero with HUD, inventory window (closed), 6 bag slots, 2 weapon slots, 3 armour slots
    /// (ArmorTypeEnum 0..2). Base stats: health 100 (40 + 5 vitality), mana 50, regen 1/s each, speed 3, level 1, 100 XP to the next.</summary>
    public static PlayerInstance Hero(Vector2 position = default)
    {
        // Player layer and tag; the enemy's targetMask is the Player layer.
        var go = new GameObject("Player") { layer = LayerMask.NameToLayer("Player"), tag = "Player" };
        go.transform.position = position;
        Add<CircleCollider2D>(go).radius = 0.3f;
        Add<Rigidbody2D>(go);
        Add<SpriteRenderer>(go);
        var animator = Add<Animator>(go);
        animator.AddState("Idle", 1f).loop = true;
        animator.AddState("Dead", 1f, "isDead");
        animator.AddState("Stun", 1f, "isStun");
        foreach (var s in new[] { "isAttack", "isShoot", "isMagic" })
            animator.AddState(s.Substring(2), 0.5f, s, new StateMachineBehaviour[] { ScriptableObject.CreateInstance<AttackDamageWindowBehaviour>() }).speedParameter = "AttackSpeed";
        animator.AddState("Hurt", 0.3f, "Hurt");
        animator.AddState("Dodge", 0.4f, "Dodge");
        var hero = Add<PlayerInstance>(go);
        Add<PlayerStats>(go, ("health", 40f), ("vitalityPoints", 5), ("wisdomPoints", 2), ("maxMana", 50f), ("moveSpeed", 3f), ("level", 1), ("neededExperience", 100));
        Add<PlayerDamage>(go);
        Add<PlayerUnit>(go);
        Add<PlayerMovement>(go);
        Add<PlayerAnimator>(go);
        Add<PlayerAttack>(go);
        Add<PlayerInteract>(go);
        Add<PlayerQuest>(go);
        Add<BuffableEntity>(go, ("isNeedShowDebuff", true));
        Add<PlayerInventoryNew>(go);
        Add<PlayerSaveSystem>(go);

        var hud = Host.Child(go, "HUD", typeof(RectTransform), typeof(Canvas), typeof(PlayerStatsUI), typeof(PlayerStatusBar));
        Add<BuffIndicator>(hud, ("buffViewPrefab", Prefab("BuffView", typeof(RectTransform), typeof(BuffView)).GetComponent<BuffView>()));
        var window = Host.Child(hud, "Inventory", typeof(RectTransform));
        // The inventory window starts closed, and both PlayerInstance and SimpleWindow hold it.
        window.SetActive(false);
        Host.Set(hero, "inventory", window);
        Add<SimpleWindow>(hud, ("windowUI", window), ("isInventory", true));
        var selected = Host.Child(window, "SelectedItem", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        // Each slot gets an image, InventoryItem, drag and tooltip parts, with one shared
        // SelectedItem image and iconItem pointing at the slot's own Image.
        InventoryItem Slot(string name, params Type[] extra)
        {
            var s = Host.Child(window, name, new[] { typeof(RectTransform), typeof(Image), typeof(InventoryItem), typeof(DraggableItem), typeof(TooltipPointer) }.Concat(extra).ToArray());
            Host.Set(s.GetComponent<DraggableItem>(), "selectedItem", selected);
            Host.Set(s.GetComponent<TooltipPointer>(), "tooltipTypeEnum", TooltipTypeEnum.InventoryItem);
            Host.Set(s.GetComponent<InventoryItem>(), "iconItem", s.GetComponent<Image>());
            return s.GetComponent<InventoryItem>();
        }
        // Bag slots Slot1..Slot6; Observe in the example finds them by that prefix.
        var bag = Enumerable.Range(1, 6).Select(i => Slot("Slot" + i, typeof(InventoryDrop))).ToArray();
        var weapons = new[] { WeaponInventoryType.Primary, WeaponInventoryType.Secondary }.Select(w =>
        {
            // Named PrimarySlot and SecondarySlot from the enum value.
            var s = Slot(w + "Slot", typeof(EquipmentWeaponItem));
            Host.Set(s.GetComponent<EquipmentWeaponItem>(), "weaponInventoryType", w);
            // Set by hand because the field is named onChangeWeaponEvent. Wire would give it a
            // channel of its own instead of the shared onWeaponChangeEvent.
            Host.Set(s.GetComponent<EquipmentWeaponItem>(), "onChangeWeaponEvent", Event<Events.Event.VoidEvent>("onWeaponChangeEvent"));
            return s;
        }).ToArray();
        // armorType 0, 1 and 2 for ArmorSlot0..ArmorSlot2.
        var armour = Enumerable.Range(0, 3).Select(i => Host.Set(Slot("ArmorSlot" + i, typeof(EquipmentArmorItem)).GetComponent<EquipmentArmorItem>(), "armorType", i)).ToArray();
        var inv = go.GetComponent<PlayerInventoryNew>();
        Host.Set(inv, "inventoryItems", bag);
        Host.Set(inv, "primarySlot", weapons[0]);
        Host.Set(inv, "secondarySlot", weapons[1]);
        Host.Set(inv, "armorSlots", armour);
        // Wire runs after the explicit sets, so it fills only what they left empty.
        Wire(go);

        // Listeners are added after Wire and reuse any channel of that name already in Events, so
        // the HUD and stats share channels with the wired components.
        Listen(hud, "onWeaponChangeEvent", hud.GetComponent<PlayerStatusBar>().UpdateMainWeapon);
        Listen(hud, "onNewStatValuesEvent", hud.GetComponent<PlayerStatsUI>().UpdateStats);
        Listen(hud, "onExperienceUpEvent", hud.GetComponent<PlayerStatsUI>().UpdateExperience);
        // onDeadEvent gets three listeners: PlayerStats, BuffableEntity and BuffIndicator.
        Listen(go, "onDeadEvent", go.GetComponent<PlayerStats>().OnDead);
        Listen(go, "onDeadEvent", go.GetComponent<BuffableEntity>().OnDead);
        Listen(hud, "onDeadEvent", hud.GetComponent<BuffIndicator>().OnDead);
        Listen<int>(go, "OnTakeExpEvent", go.GetComponent<PlayerStats>().TakeExperience);
        Listen<Element.EnemyEntity>(go, "onEnemyDeadEvent", go.GetComponent<PlayerQuest>().UpdateQuests);
        return hero;
    }

    /// <summary>A sword (SwordWeaponItem with FriendlyMeleeAttack hitting the Enemy layer).</summary>
    public static SwordWeaponItem Sword(int damage = 10, float attackSpeed = 1f, float radius = 0.6f, int price = 20) =>
        Asset<SwordWeaponItem>(("nameItem", "Меч"), ("guidItem", "sword-" + damage), ("price", price), ("icon", new Sprite("Sword")),
            ("doDamage", Asset<FriendlyMeleeAttack>(("weaponType", AttackType.Sword), ("damage", damage), ("attackSpeed", attackSpeed),
                ("radiusAttack", radius), ("targetMask", (LayerMask)LayerMask.GetMask("Enemy")), ("damageType", DamageTypeEnum.Physical))));

    /// <summary>Puts a weapon in a weapon slot and gives it to PlayerAttack (as a scene or a loaded save holds it).</summary>
    public static void Equip(PlayerInstance hero, WeaponItem weapon, WeaponInventoryType type = WeaponInventoryType.Primary)
    {
        // Fills the slot and draws it, and sets PlayerAttack's damage source for that slot.
        // AccessedAttackTypes is checked first so equipping twice does not add the type twice.
        var slot = type == WeaponInventoryType.Primary ? hero.GetComponent<PlayerInventoryNew>().PrimarySlot : hero.GetComponent<PlayerInventoryNew>().SecondarySlot;
        slot.Item = weapon;
        slot.Draw();
        var attack = hero.GetComponent<PlayerAttack>();
        Host.Set(attack, type == WeaponInventoryType.Primary ? "primaryDoDamage" : "secondaryDoDamage", weapon.DoDamage);
        if (!attack.AccessedAttackTypes.Contains(type)) attack.AccessedAttackTypes.Add(type);
        Host.Set(attack, "currentWeaponType", type);
        hero.GetComponentInChildren<PlayerStatusBar>().mainWeaponUI.sprite = weapon.Icon;
    }

    /// <summary>The shared managers: main camera, GameSettings (+BardStory, MageStory), DataBase, DialogueFactory (an
    /// info per VillagerType), DialogueManager + DialogueUI, TooltipSystem, DamagePopupManager, ItemPopupManager,
    /// PlayerModalInfo, SceneTransition, AudioManager (a clip per SoundTypeEnum), CameraShake, PauseManager.</summary>
    public static GameSettings Managers(GameStage stage = GameStage.FirstAct, params ItemAbstractObject[] items)
    {
        // Tagged MainCamera so Camera.main finds it.
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(cam);
        // Host.Set returns the component, so settings is the wired GameSettings with its stage
        // already set.
        var settings = Host.Set(Wire(new GameObject("GameSettings", typeof(GameSettings), typeof(BardStory), typeof(MageStory))).GetComponent<GameSettings>(), "_gameStage", stage);
        Add<DataBase>(new GameObject("DataBase"), ("allItems", items.ToList()));
        // One VillagerInfo per VillagerType value, named after the value, with a sprite of the
        // same name.
        Add<DialogueFactory>(new GameObject("DialogueFactory"), ("villagerInfos", System.Enum.GetValues(typeof(VillagerType)).Cast<VillagerType>()
            .Select(v => Host.Set(new VillagerInfo(), "villagerType", v)).Select(i => Host.Set(i, "name", i.VillagerType.ToString()))
            .Select(i => Host.Set(i, "icon", new Sprite(i.Name))).ToList()));

        // The response box doubles as its own container. Both the button template and the box
        // start hidden.
        var dialogue = new GameObject("Dialogue", typeof(RectTransform), typeof(CanvasGroup), typeof(DialogueUI), typeof(TypewriterEffect), typeof(ResponseHandler));
        var box = Host.Child(dialogue, "ResponseBox", typeof(RectTransform));
        var template = Host.Child(box, "ResponseButton", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(Button));
        template.SetActive(false);
        box.SetActive(false);
        Host.Set(dialogue.GetComponent<ResponseHandler>(), "responseBox", box.transform);
        Host.Set(dialogue.GetComponent<ResponseHandler>(), "responseContainer", box.transform);
        Host.Set(dialogue.GetComponent<ResponseHandler>(), "responseButtonTemplate", template.transform);
        // DialogueManager is added last, then Wire fills the remaining references of all five
        // components.
        Wire(Add<DialogueManager>(dialogue).gameObject);

        var tooltip = Host.Child(new GameObject("TooltipSystem", typeof(TooltipSystem)), "Tooltip", typeof(RectTransform), typeof(Tooltip));
        Add<TextMeshProUGUI>(Host.Child(tooltip, "Header", typeof(RectTransform)));
        // The header is set by hand, so Wire does not make another child for headerField.
        Host.Set(tooltip.GetComponent<Tooltip>(), "headerField", tooltip.transform.Find("Header").GetComponent<TextMeshProUGUI>());
        Host.Set(tooltip.GetComponent<Tooltip>(), "additionalStatPrefab", Prefab("AdditionalStat", typeof(RectTransform), typeof(AdditionalStat)).GetComponent<AdditionalStat>());
        // Wires from TooltipSystem's object, whose Tree includes the tooltip; the tooltip is
        // hidden only afterwards.
        Wire(tooltip.transform.parent.gameObject);
        tooltip.SetActive(false);

        // Five popups are pooled at start, and this prefab is left unwired.
        Add<DamagePopupManager>(new GameObject("DamagePopupManager", typeof(RectTransform)), ("initialPoolSize", 5),
            ("damagePopupPrefab", Host.CreatePrefab("DamagePopup", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(DamagePopup.DamagePopup)).GetComponent<DamagePopup.DamagePopup>()));
        Wire(Add<ItemPopupManager>(new GameObject("ItemPopupManager", typeof(RectTransform)),
            ("entryPrefab", Prefab("ItemPopup", typeof(RectTransform), typeof(CanvasGroup), typeof(ItemPopupView)).GetComponent<ItemPopupView>())).gameObject);
        Wire(new GameObject("PlayerModalInfo", typeof(PlayerModalInfo)));
        // A fade of 0.25 s.
        Host.Set(Wire(new GameObject("SceneTransition", typeof(CanvasGroup), typeof(SceneTransition))).GetComponent<SceneTransition>(), "fadeDuration", 0.25f);

        var audio = new GameObject("AudioManager", typeof(SoundLibrary), typeof(AudioManager));
        // Each SoundTypeEnum value gets one 0.5 s clip named after it, so the logged sound names
        // the sound type.
        audio.GetComponent<SoundLibrary>().soundGroups = System.Enum.GetValues(typeof(SoundTypeEnum)).Cast<SoundTypeEnum>()
            .Select(s => new SoundLibrary.SoundGroup { name = s, clip = new[] { new AudioClip(s.ToString(), 0.5f) } }).ToArray();
        Host.Set(audio.GetComponent<AudioManager>(), "fxAudioSourcePrefab", Prefab("FxAudioSource", typeof(AudioSource), typeof(FxAudioSource)).GetComponent<FxAudioSource>());
        Wire(audio);
        // The Cinemachine camera and noise components sit on the same object, so Wire can fill
        // CameraShake's references from them.
        Wire(new GameObject("CameraShake", typeof(Cinemachine.CinemachineVirtualCamera), typeof(Cinemachine.CinemachineBasicMultiChannelPerlin), typeof(CameraShake)));
        // PauseManager is not wired.
        new GameObject("PauseManager", typeof(PauseManager));
        return settings;
    }

    /// <summary>A melee enemy (EnemyCore and its required components, a MeleeAttack asset hitting the Player layer, a health
    /// bar, an animator with Attack/Hurt/Dead states) that looks for targets once visible to the main camera.</summary>
    public static EnemyCore Enemy(Vector2 position, float hp = 30, int minDamage = 3, int maxDamage = 5, int experience = 20,
        float viewRadius = 3, float fireRate = 1.5f, EnemyTypeEnum type = default)
    {
        var go = new GameObject("Enemy " + type) { layer = LayerMask.NameToLayer("Enemy") };
        go.transform.position = position;
        Add<SpriteRenderer>(go);
        var animator = Add<Animator>(go);
        animator.AddState("Idle", 1f).loop = true;
        animator.AddState("Dead", 1f, "Dead");
        // Damage lands at half of the 0.6 s Attack state, 0.3 s in at AttackSpeed 1.
        var behaviour = ScriptableObject.CreateInstance<EnemyAttackBehaviour>();
        behaviour.damageTimesNormalized = new[] { 0.5f };
        animator.AddState("Attack", 0.6f, "Attack", new StateMachineBehaviour[] { behaviour }).speedParameter = "AttackSpeed";
        animator.AddState("Hurt", 0.2f, "Hurt");
        var point = Host.Child(go, "AttackPoint").transform;
        // Sees 360 degrees within viewRadius. Targets are on the Player layer, and the Obstacles
        // layer is its obstacleMask.
        var core = Add<EnemyCore>(go, ("enemyType", type), ("enemyExperience", experience), ("speed", 1.5f), ("isMeleeAttack", true),
            ("distanceAttack", 0.6f), ("fireRate", fireRate), ("attackPoint", point), ("viewRadius", viewRadius), ("viewAngle", 360f),
            ("targetMask", (LayerMask)LayerMask.GetMask("Player")), ("obstacleMask", (LayerMask)LayerMask.GetMask("Obstacles")));
        // NavMeshAgent and CircleCollider2D are read right after EnemyCore is added, with no add
        // here.
        go.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 1.5f;
        go.GetComponent<CircleCollider2D>().radius = 0.3f;
        // Put, not Add, because these components may already be on the object after EnemyCore.
        Put<EnemyAttack>(go, ("minDamage", minDamage), ("maxDamage", maxDamage), ("attackPoint", point), ("contextDoDamage",
            Asset<MeleeAttack>(("weaponType", AttackType.melee), ("radiusAttack", 0.7f), ("targetMask", (LayerMask)LayerMask.GetMask("Player")))));
        Put<UnitEnemy>(go, ("healthPoint", hp));
        // Wire below fills the health bar's references with new children.
        Host.Child(go, "HealthBar", typeof(RectTransform), typeof(HealthBar));
        Wire(go);
        return core;
    }
}
// World ready
