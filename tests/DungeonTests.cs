/*
 * Tests that the dungeon scene picks a level graph from the small, medium and large pools by
 * player level and weight, then builds rooms, a nav mesh, enemies and patrol points. Each test
 * calls Load, which registers scene builders, sets the player level, loads "Dungeon" and runs
 * three frames. The builder wires the generator to its post-process tasks, and the ready counter
 * records each nav mesh ready event.
 */
using System.Collections.Generic;
using System.Linq;
using DevTool;
using DungeonGenerator;
using Edgar.Unity;
using Events.Event;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

public class DungeonTests
{
    static readonly LevelGraphWeight[] None = { };
    EnemyCore enemy;
    int ready;

    /// <summary>
    /// Each room template gets two patrol places and one spawner with one spawn point, so every
    /// placed room should yield two patrol points and one enemy.
    /// </summary>
    GameObject Template(string name)
    {
        var t = Host.CreatePrefab(name);
        var rs = Host.Child(t, "RoomSetting", typeof(RoomSetting));
        Host.Set(rs.GetComponent<RoomSetting>(), "patrolPlaces", new[] { Host.Child(rs, "A").transform, Host.Child(rs, "B").transform });
        var sp = Host.Child(t, "EnemySpawner", typeof(EnemySpawner)).GetComponent<EnemySpawner>();
        Host.Set(sp, "enemyPrefabs", new[] { enemy });
        Host.Set(sp, "spawnPoints", new[] { Host.Child(sp.gameObject, "Point").transform });
        Host.Set(sp, "canPatrol", true);
        return t;
    }

    /// <summary>
    /// Builds a two-room graph whose rooms are named name0 and name1, each with two templates, for
    /// example "M0a" and "M0b".
    /// </summary>
    LevelGraphWeight G(string name, int weight)
    {
        var g = World.Asset<LevelGraph>(("Rooms", Enumerable.Range(0, 2).Select(i =>
            new LevelGraphRoom { Name = name + i, RoomTemplates = { Template(name + i + "a"), Template(name + i + "b") } }).ToList()));
        g.name = name;
        return Host.Set(Host.Set(new LevelGraphWeight(), "graph", g), "weight", weight);
    }

    DungeonGeneratorGrid2D Load(int level, LevelGraphWeight[] small, LevelGraphWeight[] medium, LevelGraphWeight[] large)
    {
        DungeonGeneratorGrid2D gen = null;
        Host.RegisterScene("Village", () => { });
        Host.RegisterScene("Dungeon", () =>
        {
            var go = new GameObject("Dungeon", typeof(PatrolPointsHolder));
            gen = go.AddComponent<DungeonGeneratorGrid2D>();
            gen.CustomPostProcessTasks = new()
            {
                World.Asset<NavMeshPostProcess>(("Surface2D", Host.CreatePrefab("Surface", typeof(NavMeshSurface2d)).GetComponent<NavMeshSurface2d>()),
                    ("onNavMeshReadyEvent", World.Event<VoidEvent>("onNavMeshReadyEvent"))),
                World.Asset<SpawnRatePostProcess>(), World.Asset<FillPatrolPositionsPostProcess>(),
            };
            World.Add<DungeonGeneratorCustom>(go, ("dungeonGenerator", gen), ("smallGraphs", small), ("mediumGraphs", medium), ("largeGraphs", large));
            World.Listen(go, "onNavMeshReadyEvent", () => ready++);
        });
        // Managers are built only when no player exists yet, so a second Load in the same test
        // reuses the existing player.
        if (PlayerInstance.Instance == null) Host.Build(() => World.Managers());
        Host.Build(() => Host.Set(PlayerInstance.Instance ? PlayerInstance.Instance.PlayerStats : World.Hero().PlayerStats, "level", level));
        SceneManager.LoadScene("Dungeon");
        Host.RunFrames(3);
        return gen;
    }

    /// <summary>
    /// Puts one graph in each pool, named "S", "M" and "L", with the given weights.
    /// </summary>
    DungeonGeneratorGrid2D Load(int level, int s, int m, int l) =>
        Load(level, new[] { G("S", s) }, new[] { G("M", m) }, new[] { G("L", l) });

    public DungeonTests()
    {
        World.Reset();
        enemy = World.Prefab("Enemy", typeof(EnemyCore), typeof(Animator), typeof(SpriteRenderer), typeof(HealthBar)).GetComponent<EnemyCore>();
    }

    [Fact]
    public void DungeonBuiltFromGraphOfLevelAndWeight_EmptyPoolReturnsToVillage()
    {
        // At level 12 the test expects "M" to be chosen: "Z" has weight zero and "L" is not
        // expected to be in reach yet.
        var gen = Load(12, None, new[] { G("Z", 0), G("M", 2) }, new[] { G("L", 9) });
        Assert.Equal("M", gen.FixedLevelGraphConfig.LevelGraph.name);
        var level = GameObject.Find("Generated Level").transform;
        var rooms = World.Tree(level.gameObject).Where(g => g.GetComponent<RoomSetting>()).Select(g => g.transform.parent).ToList();
        // Room instance names begin with their template name, so the first two characters give the
        // graph room name.
        Assert.Equal(new[] { "M0", "M1" }, rooms.Select(r => r.name[..2]));

        Assert.Equal(1, ready);
        Assert.True(NavMesh.SamplePosition(rooms[1].position, out _, 0.5f, NavMesh.AllAreas));
        Assert.False(NavMesh.SamplePosition(new Vector3(500, 500), out _, 5f, NavMesh.AllAreas));

        var enemies = World.Tree(level.gameObject).Where(g => g.GetComponent<EnemyCore>()).ToList();
        Assert.Equal(2, enemies.Count);
        Assert.DoesNotContain(Host.Logs, l => l.type == LogType.Exception);
        var places = Host.Get<Dictionary<string, Transform>>(PatrolPointsHolder.Instance, "_patrolPlaces");
        // Two rooms times two patrol places gives four.
        Assert.Equal(4, places.Count);
        Assert.All(places.Values, p => Assert.Equal(level, p.root));

        // At level 5 only the small pool is expected to apply, and it is empty, so the game should
        // fall back to the village while the player persists.
        Load(5, None, new[] { G("M", 1) }, None);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Village", 200));
        Assert.True(PlayerInstance.Instance != null);
    }

    /// <summary>
    /// The cases imply the pools widen with level: below 10 only small, from 10 to 19 small plus
    /// medium, and from 20 all three. At level 19, with zero weights in reach, the first graph "S"
    /// wins.
    /// </summary>
    [Theory]
    [InlineData(9, 0, 1, 1, "S")]
    [InlineData(10, 0, 1, 0, "M")]
    [InlineData(19, 0, 0, 1, "S")]
    [InlineData(20, 0, 0, 1, "L")]
    public void LevelPoolsAddUp(int level, int s, int m, int l, string picked) =>
        Assert.Equal(picked, Load(level, s, m, l).FixedLevelGraphConfig.LevelGraph.name);

    /// <summary>
    /// Level 1 uses only the small pool. Zero weights never win unless every weight is zero, in
    /// which case the first graph is taken.
    /// </summary>
    [Theory]
    [InlineData(1, 0, 1, 0)]
    [InlineData(2, 0, 0, 3)]
    [InlineData(0, 0, 0, 0)]
    public void WeightedPickSkipsZeroWeights_AllZeroTakesFirst(int picked, params int[] weights) =>
        Assert.Equal("W" + picked, Load(1, weights.Select((w, i) => G("W" + i, w)).ToArray(), None, None).FixedLevelGraphConfig.LevelGraph.name);
}
