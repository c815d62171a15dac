// Stand-in for Edgar.Unity's 2D grid dungeon generator (Edgar for Unity, an asset-store package; not rebuilt here).
// Generate builds each room of the chosen level graph from one of its templates picked by the seed, lays the rooms
// side by side with seed-dependent gaps under "Generated Level" ("Tilemaps" → "Floor", "Walls", "Collideable";
// each room's floor is a child of "Floor" whose position and scale are the room's centre and size), then runs the
// post-processing assets in order.
using System.Collections.Generic;
using UnityEngine;

namespace Edgar.Unity
{
    public abstract class DungeonGeneratorPostProcessingGrid2D : ScriptableObject
    {
        public virtual void Run(DungeonGeneratorLevelGrid2D level) { }
    }

    public class RoomInstanceGrid2D
    {
        public LevelGraphRoom Room { get; internal set; }
        public GameObject RoomTemplateInstance { get; internal set; }
        public Vector2 Position { get; internal set; }
    }

    public class DungeonGeneratorLevelGrid2D
    {
        public GameObject RootGameObject { get; internal set; }
        public List<RoomInstanceGrid2D> RoomInstances { get; } = new();
    }

    public abstract class LevelGeneratorBase : MonoBehaviour
    {
        public object Generate() => GenerateLevel();

        protected abstract object GenerateLevel();
    }

    public class DungeonGeneratorBaseGrid2D : LevelGeneratorBase
    {
        public static readonly Vector2 RoomSize = new(10, 8);

        public FixedLevelGraphConfigGrid2D FixedLevelGraphConfig = new();
        public int RandomGeneratorSeed;
        public List<DungeonGeneratorPostProcessingGrid2D> CustomPostProcessTasks = new();

        protected override object GenerateLevel()
        {
            var random = new System.Random(RandomGeneratorSeed);
            var level = new DungeonGeneratorLevelGrid2D { RootGameObject = new GameObject("Generated Level") };
            var tilemaps = Child(level.RootGameObject, "Tilemaps");
            var floor = Child(tilemaps, "Floor");
            Child(tilemaps, "Walls");
            Child(tilemaps, "Collideable");
            var rooms = Child(level.RootGameObject, "Room template instances");

            float x = 0;
            foreach (var room in FixedLevelGraphConfig.LevelGraph.Rooms)
            {
                var template = room.RoomTemplates[random.Next(room.RoomTemplates.Count)];
                var position = new Vector2(x, random.Next(-3, 4));
                x += RoomSize.x + random.Next(1, 4);
                var instance = Instantiate(template, position, Quaternion.identity, rooms.transform);
                var roomFloor = Child(floor, room.Name);
                roomFloor.transform.position = position;
                roomFloor.transform.localScale = new Vector3(RoomSize.x, RoomSize.y, 1);
                level.RoomInstances.Add(new RoomInstanceGrid2D { Room = room, RoomTemplateInstance = instance, Position = position });
            }

            foreach (var task in CustomPostProcessTasks)
            {
                task.Run(level);
            }
            return level;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }
    }

    public class DungeonGeneratorGrid2D : DungeonGeneratorBaseGrid2D
    {
    }
}
