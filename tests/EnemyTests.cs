/*
 * Plays enemy and ally behaviour through whole simulated scenes and checks the outcomes: sight and
 * chasing, walking, kill rewards, the bandit-wave and dwarf-boss quests, target choice,
 * special-attack cooldowns, patrolling, swings, chasing beside a leader and slowing buffs. Each
 * test first calls Scene to reset the world and place the hero. It then builds its objects inside
 * Host.Build, often through Build to get a value back, and advances time with Host.Frame,
 * RunFrames or RunUntil, whose second argument caps the frames waited. Private fields are read and
 * written through Host.Get and Host.Set, and the HealthBar helpers read the bar image and its
 * object that way.
 */
using System.Collections.Generic;
using DevTool;
using Element;
using Enemy;
using Enum;
using Events.Event;
using Quests.BanditsQuest;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class EnemyTests
{
    static LayerMask Mask(string layer) => LayerMask.GetMask(layer);

    /// <summary>
    /// Resets the world, creates managers and the hero at heroAt inside one build, and turns off
    /// the hero's regeneration so hit-point asserts see exact values. One frame is then run before
    /// the hero is returned.
    /// </summary>
    static PlayerInstance Scene(Vector2 heroAt)
    {
        World.Reset();
        var hero = Build(() => { World.Managers(); return World.Hero(heroAt); });
        Host.Set(hero.Unit, "isRegenerate", false);
        Host.Frame();
        return hero;
    }

    /// <summary>
    /// Host.Build takes a callback with no result, so the value is captured in a local from inside
    /// the callback and returned after the build finishes.
    /// </summary>
    static T Build<T>(System.Func<T> make)
    {
        T made = default;
        Host.Build(() => made = make());
        return made;
    }

    static GameObject Box(Vector2 at, Vector2 size, string layer, bool trigger = false)
    {
        // The object is named after its layer, and the layer index comes from the same name, so
        // callers pass only a layer name such as "Obstacles", "Player" or "Default".
        var go = new GameObject(layer) { layer = LayerMask.NameToLayer(layer) };
        go.transform.position = at;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    static T AsPrefab<T>(T c) where T : Component
    {
        // Reparents the component's object under the object returned by
        // Host.CreatePrefab("Prefabs"); passing false keeps its local transform instead of its
        // world position.
        c.transform.SetParent(Host.CreatePrefab("Prefabs").transform, false);
        return c;
    }

    static float Fill(Component c) => Host.Get<Image>(c.GetComponentInChildren<HealthBar>(), "bar").fillAmount;

    static bool BarShown(Component c) => Host.Get<GameObject>(c.GetComponentInChildren<HealthBar>(), "healthBar").activeSelf;

    static float Hp(PlayerInstance hero) => hero.Unit.CurrentHp;

    /// <summary>
    /// Builds an ally with a 200-point Unit, a NavMeshAgent at speed 3, an attack reach of 0.8 and
    /// 20 damage per hit that goes through a sword's DoDamage. isWarrior comes from the caller.
    /// When place is given, it also adds a speech bubble and a CommingToPlace that walks this
    /// WarriorCore to that place.
    /// </summary>
    static WarriorCore Ally(Vector2 at, bool warrior, Transform place = null)
    {
        var go = new GameObject("Ally") { layer = LayerMask.NameToLayer("Player") };
        go.transform.position = at;
        World.Add<CircleCollider2D>(go).radius = 0.3f;
        World.Add<SpriteRenderer>(go);
        var animator = World.Add<Animator>(go);
        animator.AddState("Idle", 1f).loop = true;
        // The WarriorCoreAttackBehaviour attached to the Attack state is what the animator runs
        // while a swing plays.
        animator.AddState("Attack", 1f, "Attack", new StateMachineBehaviour[] { ScriptableObject.CreateInstance<WarriorCoreAttackBehaviour>() });
        animator.AddState("Dead", 1f, "Dead");
        World.Add<NavMeshAgent>(go).speed = 3f;
        World.Add<Unit>(go, ("healthPoint", 200f));
        World.Add<NavMeshHelper>(go, ("stopDistance", 0.3f));
        Host.Child(go, "HealthBar", typeof(RectTransform), typeof(HealthBar));
        var ally = World.Add<WarriorCore>(go, ("isWarrior", warrior), ("viewRadius", 8f), ("targetMask", Mask("Enemy")),
            ("obstacleMask", Mask("Obstacles")), ("distanceAttack", 0.8f), ("fireRate", 0.5f), ("damage", 20f), ("contextDoDamage", World.Sword().DoDamage));
        if (place != null)
        {
            World.Add<SpeechBubbleDialogue>(go);
            World.Add<CommingToPlace>(go, ("place", place), ("warriorCore", ally));
        }
        World.Wire(go);
        // squadLeader is cleared after wiring so the ally starts without a leader; the leader test
        // sets it again afterwards.
        Host.Set(ally, "squadLeader", null);
        return ally;
    }

    [Theory]
    [InlineData(360f)]
    [InlineData(90f)]
    public void J9_EnemySeesChasesStrikesAndReturnsWhenAWallHidesTheHero(float viewAngle)
    {
        // Runs once with a full-circle view and once with a 90-degree cone, and the enemy must
        // spot a hero 2.5 units away in both.
        var hero = Scene(new Vector2(2.5f, 0));
        var enemy = Build(() => Host.Set(World.Enemy(Vector2.zero), "viewAngle", viewAngle));
        Assert.True(Host.RunUntil(() => Hp(hero) < 100, 600));
        // After the first hit, the enemy must be no more than 0.61 units from the hero.
        Assert.InRange(Vector2.Distance(enemy.transform.position, hero.transform.position), 0f, 0.61f);
        // A thin 0.05-by-2 wall placed halfway between them blocks sight, and the enemy must then
        // walk back to its spawn at the origin.
        Box((enemy.transform.position + hero.transform.position) / 2, new Vector2(0.05f, 2), "Obstacles");
        Assert.True(Host.RunUntil(() => enemy.transform.position.magnitude < 0.01f, 600));
    }

    // J9 rule: the walk animation stops where the agent halts, short of its destination by the stopping distance.
    [Fact]
    public void EnemyStopsWalkingWhereItsAgentHalts()
    {
        // The hero is placed 30 units away so that it plays no part in the enemy's movement.
        Scene(new Vector2(30, 0));
        var enemy = Build(() => World.Enemy(Vector2.zero));
        enemy.GetComponent<NavMeshAgent>().stoppingDistance = 0.5f;
        Host.Frame();
        // With a target at x = 2 and a stopping distance of 0.5, the agent should halt near x =
        // 1.5, which is why the allowed range is 1.45 to 1.55.
        enemy.GetComponent<EnemyMovement>().StartPosition = new Vector3(2, 0);
        var animator = enemy.GetComponent<Animator>();
        // First waits for Walk to reach 1 so that the later 0 is known to be a stop and not the
        // starting value.
        Assert.True(Host.RunUntil(() => animator.GetFloat("Walk") == 1f, 30));
        Host.RunFrames(120);
        Assert.InRange(enemy.transform.position.x, 1.45f, 1.55f);
        Assert.Equal(0f, animator.GetFloat("Walk"));
    }

    [Fact]
    public void J10_KillingAnEnemyGivesExperienceOrderKillAndACoin()
    {
        var hero = Scene(Vector2.zero);
        var enemy = Build(() =>
        {
            // The coin prefab with a DropedItems component is handed to the dungeon generator as
            // its drop. The generator itself stays disabled and only answers OnEnemyDropEvent
            // through the listener registered here.
            var coin = World.Prefab("Coin", typeof(CircleCollider2D), typeof(DropedItems)).GetComponent<DropedItems>();
            var dungeon = World.Add<DungeonGeneratorCustom>(new GameObject("Dungeon"), ("dropedItem", coin));
            dungeon.enabled = false;
            World.Listen<DropEntity>(dungeon.gameObject, "OnEnemyDropEvent", dungeon.OnEnemyDropEventResponse);
            // The enemy has 10 hit points and the sword deals 20, so one click kills it; it grants
            // 30 experience and is a Spider to match the quest below.
            return World.Enemy(new Vector2(0.8f, 0), hp: 10, experience: 30, type: EnemyTypeEnum.Spider);
        });
        // A one-kill Spider quest must switch to Completed after the single kill.
        hero.PlayerQuest.AddQuest(new Quest { enemyType = EnemyTypeEnum.Spider, needKill = 1, questProgressType = QuestProgressType.Progress });
        World.Equip(hero, World.Sword(20));
        Host.MoveMouse(Camera.main.WorldToScreenPoint(enemy.transform.position));
        Host.PressMouse(0);
        Assert.True(Host.RunUntil(() => enemy.IsDead, 120));
        Assert.Equal(30, hero.PlayerStats.CurrentExperience);
        Assert.Equal(QuestProgressType.Completed, hero.PlayerQuest.Quests[0].questProgressType);
        var drop = GameObject.Find("Coin(Clone)").GetComponent<DropedItems>();
        Assert.Equal(DropedItems.ItemDropType.Coin, drop.type);
        // The drop's type is asserted to be Coin with a value of 2, and it must appear where the
        // enemy died.
        Assert.Equal(2, drop.Coin);
        Assert.True(Vector2.Distance(drop.transform.position, enemy.transform.position) < 0.01f);
    }

    [Fact]
    public void J26_BanditsBattle_AlliesBeatTheWavesThenRetreatThroughThePortal()
    {
        var hero = Scene(new Vector2(-8, 0));
        var settings = GameSettings.Instance;
        QuestBanditsController quest = null;
        WarriorCore ally = null;
        Teleport portal = null;
        Transform near = null, camp = null;
        Host.Build(() =>
        {
            // The 40-hp enemy becomes a prefab so that the randomizer can spawn copies of it for
            // the quest waves.
            var enemy = AsPrefab(World.Enemy(Vector2.zero, hp: 40));
            var randomizer = World.Add<ObjectRandomizer>(new GameObject("Randomizer"), ("objects", new List<GameObject> { enemy.gameObject }));
            ally = Ally(new Vector2(-3, 2), false, new GameObject("Place").transform);
            camp = new GameObject("Camp").transform;
            camp.position = new Vector3(-30, 0);
            portal = World.Add<Teleport>(Box(new Vector2(-8, 4), Vector2.one, "Default", true), ("targetPoint", camp));
            // The portal starts disabled; the test later checks that GoToPortal enables it.
            portal.enabled = false;
            near = new GameObject("NearPortal").transform;
            near.position = new Vector3(-7, 3);
            var spawn = new GameObject("Spawn").transform;
            spawn.position = new Vector3(3, 0);
            // currentCountEnemy of 2 sets the wave size that the assert on spawnedEnemies later
            // checks. The single nav helper is the ally's, and it is sent to the one point near
            // the portal.
            quest = World.Add<QuestBanditsController>(new GameObject("Quest"), ("positionsNearPortal", new List<Transform> { near }),
                ("navMeshHelpers", new List<NavMeshHelper> { ally.GetComponent<NavMeshHelper>() }), ("spawnPosition", spawn),
                ("enemyRandomizer", randomizer), ("timeBeforeStart", 0.5f), ("currentCountEnemy", 2), ("teleport", portal),
                ("viewRadius", 5f), ("obstacleMask", Mask("Obstacles")));
            World.Wire(quest.gameObject);
            var trigger = World.Add<QuestTrigger>(Box(new Vector2(-5, 0), Vector2.one, "Default", true), ("isFromBanditsQuest", true));
            World.Wire(trigger.gameObject);
            // Entering the trigger at (-5, 0) starts the fight, and onAllEnemyDie ends the battle.
            // Both are wired by hand with World.Listen.
            World.Listen(trigger.gameObject, "onTriggerEnter", quest.Fight);
            World.Listen(quest.gameObject, "onAllEnemyDie", quest.BattleEnd);
        });
        // The ally must first show its health bar, as it walks to its place, before the hero steps
        // onto the trigger.
        Assert.True(Host.RunUntil(() => BarShown(ally), 300));
        hero.transform.position = new Vector3(-5, 0);
        Assert.True(Host.RunUntil(() => settings.GetActualNpcStage(VillagerType.BanditTaunt) == NPCStage.BanditTauntBattleEnd, 3600));
        var wave = Host.Get<List<EnemyCore>>(quest, "spawnedEnemies");
        Assert.Equal(2, wave.Count);
        Assert.All(wave, e => Assert.True(e.IsDead));
        Assert.False(ally.IsDead);
        // Both enemies must be dead while the ally has lived through the battle with a full bar.
        Assert.Equal(1f, Fill(ally));
        // GoToPortal enables the portal and moves the BanditTaunt stage to after-quest, and both
        // are checked right away without running a frame.
        quest.GoToPortal();
        Assert.True(portal.enabled);
        Assert.Equal(NPCStage.BanditTauntAfterQuest, settings.GetActualNpcStage(VillagerType.BanditTaunt));
        // The ally must then walk to within 0.35 of the near-portal point; after that, placing the
        // hero on the portal must teleport it to the camp.
        Assert.True(Host.RunUntil(() => Vector2.Distance(ally.transform.position, near.position) <= 0.35f, 900));
        hero.transform.position = portal.transform.position;
        Assert.True(Host.RunUntil(() => Vector2.Distance(hero.transform.position, camp.position) < 0.01f, 300));
    }

    [Theory]
    [InlineData(0f)]
    [InlineData(0.5f)]
    public void J27_DwarfBoss_DynamiteBombMinefieldFlightAndDefeat(float stoppingDistance)
    {
        // Runs with agent stopping distances of 0 and 0.5, and the boss fight must play out the
        // same way under both.
        var hero = Scene(new Vector2(4, 0));
        var settings = GameSettings.Instance;
        var dwarf = Build(() =>
        {
            // Local factory for the dynamite and bomb prefabs: each hits Player-layer targets
            // within a radius of 1 for the given damage.
            DynamiteBallisticProjectile Throwable(string name, float damage) => World.Put<DynamiteBallisticProjectile>(
                World.Prefab(name, typeof(Animator), typeof(DynamiteBallisticProjectile)), ("radiusAttack", 1f), ("targetMask", Mask("Player")), ("damage", damage));
            var mine = World.Prefab("Mine", typeof(Animator), typeof(BombTimer));
            // Each mine waits 0.5 before it explodes for 4 damage within a radius of 3, and the
            // minefield drops them with a fire rate of 0.5 over an active time of 1.
            World.Put<BombTimer>(mine, ("radiusAttack", 3f), ("targetMask", Mask("Player")), ("damage", 4f), ("timeBeforeExplode", 0.5f));
            var field = World.Put<Minefield>(World.Prefab("Minefield", typeof(Minefield)), ("radius", 0.5f), ("minefieldBomb", mine), ("activeTime", 1f), ("fireRateBomb", 0.5f));
            var go = new GameObject("Dwarf") { layer = LayerMask.NameToLayer("Enemy") };
            World.Add<CircleCollider2D>(go).radius = 0.3f;
            World.Add<SpriteRenderer>(go);
            var animator = World.Add<Animator>(go);
            animator.AddState("Idle", 1f).loop = true;
            animator.AddState("Dead", 1f, "Dead");
            World.Add<NavMeshAgent>(go, ("stoppingDistance", stoppingDistance)).speed = 3f;
            World.Add<Unit>(go, ("healthPoint", 30f));
            World.Add<SpeechBubbleDialogue>(go);
            World.Add<BuffableEntity>(go);
            Host.Child(go, "HealthBar", typeof(RectTransform), typeof(HealthBar));
            // All three fire rates are set to 100. Attack reach is 5 for dynamite and 3 for bombs,
            // and dangerRadius is 1.5.
            var boss = World.Add<DwarfGrenadierController>(go, ("dynamite", Throwable("Dynamite", 5f)), ("bomb", Throwable("Bomb", 7f)),
                ("minefield", field), ("bombFireRate", 100f), ("dynamiteFireRate", 100f), ("minefieldFireRate", 100f),
                ("distanceAttackBomb", 3f), ("distanceAttackDynamite", 5f), ("dangerRadius", 1.5f), ("viewRadius", 8f),
                ("targetMask", Mask("Player")), ("onTakeExpEvent", World.Event<IntEvent>("OnTakeExpEvent")));
            World.Wire(go);
            var trigger = World.Add<QuestTrigger>(Box(new Vector2(4, 0), Vector2.one, "Default", true), ("isFromFirstActBoss", true));
            World.Wire(trigger.gameObject);
            // The boss does nothing until the hero's trigger at (4, 0) calls
            // SetWarriorState(true). Since the hero starts on that trigger, the fight begins at
            // once.
            World.Listen(trigger.gameObject, "onTriggerEnter", () => boss.SetWarriorState(true));
            World.Listen(go, "onBossDefeated", settings.FirstActBossEnd);
            return boss;
        });
        float Gap() => Vector2.Distance(dwarf.transform.position, hero.transform.position);
        // The sequence is traced through hit points: 100 falls to 85 on the first hit, the boss
        // then comes within 1.9, backs out past 3, and the hero drops to 70.
        Assert.True(Host.RunUntil(() => Hp(hero) < 100, 180));
        Assert.Equal(85, Hp(hero));
        Assert.True(Host.RunUntil(() => Gap() < 1.9f, 600));
        Assert.True(Host.RunUntil(() => Gap() > 3f, 300));
        Assert.True(Host.RunUntil(() => Hp(hero) <= 70, 300));
        Host.RunFrames(120);
        // The hero must stay at exactly 70 for 120 more frames, so no further damage lands in that
        // time.
        Assert.Equal(70, Hp(hero));

        // A 40-damage sword against the boss's 30 hit points makes one click enough. Defeat must
        // complete the first-act task, raise the hero to level 2 and move the boss to the
        // EnemyDead layer.
        World.Equip(hero, World.Sword(40));
        Host.MoveMouse(Camera.main.WorldToScreenPoint(dwarf.transform.position));
        Host.PressMouse(0);
        Assert.True(Host.RunUntil(() => settings.IsTaskCompleted(CompletedTaskEnum.DefeatFirstActBoss), 600));
        Assert.Equal(2, hero.PlayerStats.Level);
        Assert.Equal(LayerMask.NameToLayer("EnemyDead"), dwarf.gameObject.layer);
    }

    [Theory]
    [InlineData(false, 1.5f)]
    [InlineData(true, -2.5f)]
    public void EnemyChasesTheNearestTargetItCanSee(bool wallBeforeNearest, float chasedX)
    {
        Scene(new Vector2(30, 0));
        var enemy = Build(() =>
        {
            // Two Player-layer boxes stand at x = -2.5 and x = 1.5. The nearer one, 1.5 from the
            // origin, is chased unless a wall at x = 0.8 hides it; the enemy then goes for the one
            // at -2.5.
            Box(new Vector2(-2.5f, 0), new Vector2(0.6f, 0.6f), "Player");
            Box(new Vector2(1.5f, 0), new Vector2(0.6f, 0.6f), "Player");
            if (wallBeforeNearest) Box(new Vector2(0.8f, 0), new Vector2(0.05f, 2), "Obstacles");
            return World.Enemy(Vector2.zero);
        });
        Host.RunFrames(30);
        Assert.Equal(chasedX, enemy.GetComponent<NavMeshAgent>().destination.x, 2);
    }

    [Theory]
    [InlineData(typeof(InstantSpawnAttack), "effectPrefab")]
    [InlineData(typeof(PointToPointAttack), "projectilePrefab")]
    [InlineData(typeof(ProjectileAttack), "projectilePrefabs")]
    public void SpecialAttackStrikesWhenReadyThenWaitsForItsCooldown(System.Type kind, string prefabField)
    {
        var hero = Scene(new Vector2(2, 0));
        Host.Build(() =>
        {
            var enemy = World.Enemy(Vector2.zero);
            // Speed 0 keeps the enemy still, so only its ability can reach the hero 2 units away,
            // inside the distanceAbility of 3.
            enemy.GetComponent<NavMeshAgent>().speed = 0;
            Host.Set(enemy, "distanceAbility", 3f);
            var ability = Host.Set(enemy.gameObject.AddComponent(kind), "cooldown", 3f);
            var spell = World.Prefab("Spell", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ProjectileEnemy), typeof(ProjectilesEnemyAbility));
            spell.GetComponent<CircleCollider2D>().isTrigger = true;
            spell.GetComponent<CircleCollider2D>().radius = 0.1f;
            spell.GetComponent<ProjectileEnemy>().damage = 6;
            var blast = World.Put<InstantProjectile>(World.Prefab("Blast", typeof(InstantProjectile)), ("damage", 6f), ("waitBeforeWork", 0.1f),
                ("countTick", 1), ("doDamage", World.Asset<MeleeAttack>(("radiusAttack", 0.5f), ("targetMask", Mask("Player")))));
            var projectile = spell.GetComponent<ProjectilesEnemyAbility>();
            // Each attack type takes a differently typed prefab field: InstantSpawnAttack gets the
            // blast, PointToPointAttack a single projectile, and ProjectileAttack an array holding
            // that projectile.
            Host.Set(ability, prefabField, kind == typeof(InstantSpawnAttack) ? (object)blast : kind == typeof(PointToPointAttack) ? projectile : new[] { projectile });
            World.Wire(enemy.gameObject);
        });
        Assert.True(Host.RunUntil(() => Hp(hero) < 100, 60));
        // Each strike deals 6, so 100 becomes 94. HP must then stay at 94 for 120 frames, inside
        // the 3-second cooldown, and fall again within 90 more frames.
        Assert.Equal(94, Hp(hero));
        Host.RunFrames(120);
        Assert.Equal(94, Hp(hero));
        Assert.True(Host.RunUntil(() => Hp(hero) < 94, 90));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SpawnedEnemiesPatrolOnlyWhereTheRoomAllows(bool canPatrol)
    {
        Scene(new Vector2(30, 30));
        var post = new Vector2(3, 2);
        var room = Build(() =>
        {
            World.Add<PatrolPointsHolder>(new GameObject("Patrol"));
            var point = new GameObject("SpawnPoint").transform;
            point.position = new Vector3(-2, 0);
            // The room spawns copies of one prefab enemy at a single spawn point at (-2, 0).
            // canPatrol decides whether that enemy leaves for the registered post at (3, 2).
            return World.Add<EnemySpawner>(new GameObject("Room"), ("enemyPrefabs", new[] { AsPrefab(World.Enemy(Vector2.zero)) }),
                ("spawnPoints", new[] { point }), ("canPatrol", canPatrol));
        });
        var place = new GameObject("Post").transform;
        place.position = post;
        // The post is registered with the patrol holder after the build and before the spawn, so
        // the spawned enemy can claim it.
        PatrolPointsHolder.Instance.AddPlaces(new[] { place });
        room.Spawn();
        var enemy = room.GetComponentInChildren<EnemyCore>();
        Host.RunFrames(60 * 20);
        // After the frames run, the enemy must stand either on the post or on its spawn point,
        // depending on canPatrol.
        Assert.True(Vector2.Distance(enemy.transform.position, canPatrol ? post : new Vector2(-2, 0)) < 0.01f);
        // A dead enemy gives its point back at once.
        enemy.Damage(1000, DamageTypeEnum.Physical, WeaponTypeEnum.Melee);
        Assert.NotNull(PatrolPointsHolder.Instance.GetFreePositionGuid());
    }

    // Issue 10.5: the swing lands where it was aimed although the target hid behind a wall before the hit.
    [Fact]
    public void AllySwingLandsOnTheAimPointWhenTheTargetSlipsBehindAWall()
    {
        Scene(new Vector2(30, 0));
        var ally = Build(() => Ally(Vector2.zero, true));
        // The enemy starts 0.7 away, inside the ally's 0.8 attack reach, so the ally stops to
        // swing.
        var enemy = Build(() => World.Enemy(new Vector2(0.7f, 0), hp: 100));
        Assert.True(Host.RunUntil(() => !ally.CanMove, 120));
        // The wall at x = 0.3 goes up while the swing is under way. The hit must still land,
        // leaving the bar under full, and no exception may be logged.
        Box(new Vector2(0.3f, 0), new Vector2(0.05f, 2), "Obstacles");
        Host.RunFrames(60);
        Assert.DoesNotContain(Host.Logs, l => l.type == LogType.Exception);
        Assert.True(Fill(enemy) < 1f);
    }

    // J25: a companion chases an enemy it sees instead of staying by its leader.
    [Fact]
    public void AllyWithALeaderChasesAVisibleEnemy()
    {
        var hero = Scene(new Vector2(-1, 0));
        var ally = Build(() => Ally(Vector2.zero, true));
        // The leader is set after the build because Ally clears squadLeader; the enemy 4 units
        // away is inside the ally's view radius of 8.
        Host.Set(ally, "squadLeader", hero.transform);
        var enemy = Build(() => World.Enemy(new Vector2(4, 0), hp: 100));
        Assert.True(Host.RunUntil(() => Fill(enemy) < 1f, 600));
    }

    // Issue 10.6: a slowing arrow's buff reaches the enemy's BuffableEntity and ends on time.
    [Fact]
    public void ArrowSlowBuffSlowsTheEnemyUntilItEnds()
    {
        Scene(new Vector2(30, 0));
        // A speedIncrease of -0.5 halves the enemy's agent speed from 1.5 to 0.75 for 1 second, as
        // the asserts below expect.
        var slow = World.Asset<ScriptableSpeedBuff>(("speedIncrease", -0.5f), ("duration", 1f), ("durationType", DurationTypeEnum.Refresh));
        var enemy = Build(() => World.Enemy(Vector2.zero, hp: 100));
        var bow = new GameObject("Bow").transform;
        bow.position = new Vector3(-1.5f, 0);
        var arrow = World.Prefab("Arrow", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(FriendlyProjectile));
        arrow.GetComponent<CircleCollider2D>().isTrigger = true;
        World.Put<FriendlyProjectile>(arrow, ("buffs", new List<ScriptableBuff> { slow }));
        // The ranged attack fires from a bow at (-1.5, 0) toward the enemy at the origin. The shot
        // is then looked up by its clone name so the test can check that it is gone after the hit.
        World.Asset<FriendlyRangeAttack>(("projectilePrefab", arrow.GetComponent<FriendlyProjectile>())).Damage(5, bow);
        var shot = GameObject.Find("Arrow(Clone)");
        var agent = enemy.GetComponent<NavMeshAgent>();
        Assert.True(Host.RunUntil(() => agent.speed < 1.5f, 60));
        Host.Frame();
        Assert.True(shot == null);
        Assert.Equal(0.75f, agent.speed, 3);
        // Once the buff's duration ends, the speed must return to exactly 1.5.
        Assert.True(Host.RunUntil(() => agent.speed == 1.5f, 120));
    }
}
