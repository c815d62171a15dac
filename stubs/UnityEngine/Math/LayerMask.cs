// Stand-in for UnityEngine.LayerMask (Unity engine, not rebuilt here).
// Host API: LayerMask.SetLayer(name, index) fills the layer table (the project's Tags & Layers settings).
// Default table: Default 0, TransparentFX 1, Ignore Raycast 2, Water 4, UI 5, Player 6, PlayerDead 7, Enemy 8,
// EnemyDead 9, Obstacles 10.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> Layers = new()
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5,
            ["Player"] = 6, ["PlayerDead"] = 7, ["Enemy"] = 8, ["EnemyDead"] = 9, ["Obstacles"] = 10,
        };

        public int value;

        public static void SetLayer(string name, int index) => Layers[name] = index;

        public static int NameToLayer(string layerName) => Layers.TryGetValue(layerName, out var i) ? i : -1;

        public static int GetMask(params string[] layerNames)
        {
            var mask = 0;
            foreach (var n in layerNames)
                if (NameToLayer(n) is var i and >= 0) mask |= 1 << i;
            return mask;
        }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new() { value = intVal };
    }
}
