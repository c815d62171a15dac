/*
 * Generates the dungeon level at scene start and spawns coin drops for defeated enemies. Start
 * picks the graph pool by player level, draws one graph by weight, applies a fresh random seed and
 * runs the Edgar generator. Any exception on that path sends the player back to the Village scene.
 * OnEnemyDropEventResponse receives drop events and places a coin pickup at each drop position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using UnityEngine;

public class DungeonGeneratorCustom : MonoBehaviour
{
    [SerializeField] private Edgar.Unity.DungeonGeneratorGrid2D dungeonGenerator;

    [SerializeField] private List<DungeonGenerator.LevelGraphWeight> smallGraphs = new();
    [SerializeField] private List<DungeonGenerator.LevelGraphWeight> mediumGraphs = new();
    [SerializeField] private List<DungeonGenerator.LevelGraphWeight> largeGraphs = new();

    [SerializeField] private DropedItems dropedItem;

    private int seed;
    private string graphName;

    private void Start()
    {
        try
        {
            dungeonGenerator.FixedLevelGraphConfig.LevelGraph = GetRandomWeightedGraph(GetAvailableGraphs(PlayerInstance.Instance.PlayerStats.Level)).Graph;
            System.Random random = new System.Random();
            // The seed is drawn from 0 to 999999 with System.Random, separately from the
            // UnityEngine.Random used for the graph choice.
            seed = random.Next(1000000);
            dungeonGenerator.RandomGeneratorSeed = seed;
            dungeonGenerator.Generate();
        }catch(Exception e)
        {
            SceneTransition.Instance.SwitchToScene("Village");
        }
    }

    public void OnEnemyDropEventResponse(Element.DropEntity dropEntity)
    {
        DropedItems instance = Instantiate(dropedItem, dropEntity.Position, Quaternion.identity);
        // Every enemy drop becomes a coin pickup worth 2, whatever the prefab's own settings.
        instance.type = DropedItems.ItemDropType.Coin;
        instance.Coin = 2;
    }

    private List<DungeonGenerator.LevelGraphWeight> GetAvailableGraphs(int playerLevel)
    {
        List<DungeonGenerator.LevelGraphWeight> availableGraphs = new();

        // Levels below 10 use only small graphs, levels 10 to 19 add medium graphs, and level 20
        // or more adds large graphs.
        if (playerLevel < 10)
        {
            availableGraphs.AddRange(smallGraphs);
        }
        else if (playerLevel < 20)
        {
            availableGraphs.AddRange(smallGraphs);
            availableGraphs.AddRange(mediumGraphs);
        }
        else
        {
            availableGraphs.AddRange(smallGraphs);
            availableGraphs.AddRange(mediumGraphs);
            availableGraphs.AddRange(largeGraphs);
        }

        return availableGraphs;
    }

    private DungeonGenerator.LevelGraphWeight GetRandomWeightedGraph(List<DungeonGenerator.LevelGraphWeight> graphs)
    {
        // For example, weights 3 and 1 give a total of 4 and a roll from 0 to 3. Rolls 0 to 2
        // choose the first graph and a roll of 3 chooses the second. If all weights are zero, the
        // fallback returns the first graph. An empty pool makes that index throw, which Start's
        // catch handles.
        int totalWeight = graphs.Sum(graph => graph.Weight);
        int random = UnityEngine.Random.Range(0, totalWeight);
        int currentWeight = 0;

        foreach (var graph in graphs)
        {
            currentWeight += graph.Weight;
            if (random < currentWeight)
            {
                return graph;
            }
        }

        return graphs[0];
    }
}
