// Stand-in for UnityEngine.AI.NavMesh and NavMeshHit (Unity engine, not rebuilt here). No path-finding: walkable
// ground is a set of axis-aligned rectangles with an area index (AddWalkable, from the host or NavMeshSurface2d);
// while none is declared, everywhere is walkable. Areas: "Walkable" 0, "Not Walkable" 1, "Jump" 2.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        static readonly List<(Vector2 min, Vector2 max, int area)> Walkable = new();

        internal static void AddWalkable(Vector2 center, Vector2 size, int area) =>
            Walkable.Add((center - size / 2f, center + size / 2f, area));

        internal static void ClearWalkable() => Walkable.Clear();

        public static int GetAreaFromName(string areaName) =>
            areaName switch { "Walkable" => 0, "Not Walkable" => 1, "Jump" => 2, _ => -1 };

        /// <summary>Nearest walkable point (of an area in areaMask) within maxDistance of sourcePosition (z kept).</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            var best = float.PositiveInfinity;
            if (Walkable.Count == 0)
            {
                best = 0f;
                hit.position = sourcePosition;
            }
            foreach (var (min, max, area) in Walkable)
            {
                if ((areaMask & (1 << area)) == 0) continue;
                var p = new Vector3(Mathf.Clamp(sourcePosition.x, min.x, max.x), Mathf.Clamp(sourcePosition.y, min.y, max.y),
                    sourcePosition.z);
                var d = Vector3.Distance(p, sourcePosition);
                if (d >= best) continue;
                best = d;
                hit.position = p;
            }
            if (best > maxDistance) return false;
            hit.distance = best;
            return true;
        }
    }
}
