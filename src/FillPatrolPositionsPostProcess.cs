/*
 * After the dungeon generator builds a level, collects the patrol places from the RoomSetting
 * component on each room template's direct child named RoomSetting. It adds them to the
 * PatrolPointsHolder singleton.
 */
using DevTool;
using Edgar.Unity;
using UnityEngine;

[CreateAssetMenu(menuName = "PostProcess/FillPatrolPositionsPostProcess", fileName = "FillPatrolPositionsPostProcess")]
public class FillPatrolPositionsPostProcess : DungeonGeneratorPostProcessingGrid2D
{
    public override void Run(DungeonGeneratorLevelGrid2D level)
    {
        HandlePatrolPositions(level);
    }

    void HandlePatrolPositions(DungeonGeneratorLevelGrid2D level)
    {
        foreach (RoomInstanceGrid2D room in level.RoomInstances)
        {
            var holder = room.RoomTemplateInstance.transform.Find("RoomSetting");
            if (holder == null) continue;
            if (!holder.TryGetComponent(out RoomSetting roomSettind)) continue;
            // Rooms without that child or component are skipped, and when no holder instance
            // exists, every room is skipped.
            if (PatrolPointsHolder.Instance == null) continue;
            PatrolPointsHolder.Instance.AddPlaces(roomSettind.PatrolPlaces);
        }
    }
}
