// Stand-in for Edgar.Unity's level graph (Edgar for Unity, an asset-store dungeon generator; not rebuilt here).
// A graph is the list of its rooms, each with the room templates (prefabs) it may be built from.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Edgar.Unity
{
    public class LevelGraph : ScriptableObject
    {
        public List<LevelGraphRoom> Rooms = new();
    }

    [Serializable]
    public class LevelGraphRoom
    {
        public string Name;
        public List<GameObject> RoomTemplates = new();
    }

    [Serializable]
    public class FixedLevelGraphConfigGrid2D
    {
        public LevelGraph LevelGraph;
    }
}
