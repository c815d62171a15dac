/*
 * After dungeon generation, calls Spawn on the EnemySpawner component of each room whose template
 * has a direct child named EnemySpawner. Rooms without that child or component are skipped.
 */
using DevTool;
using Edgar.Unity;
using UnityEngine;

[CreateAssetMenu(menuName = "PostProcess/SpawnRatePostProcess", fileName = "SpawnRatePostProcess")]
public class SpawnRatePostProcess : DungeonGeneratorPostProcessingGrid2D
{
    public override void Run(DungeonGeneratorLevelGrid2D level)
    {
        HandleEnemies(level);
    }

    void HandleEnemies(DungeonGeneratorLevelGrid2D level)
    {
        foreach (RoomInstanceGrid2D room in level.RoomInstances)
        {
            var enemySpawner = room.RoomTemplateInstance.transform.Find("EnemySpawner");
            if (enemySpawner == null) continue;
            if (enemySpawner.TryGetComponent(out EnemySpawner spawner)) spawner.Spawn();
        }
    }
}
