// Stand-in for the NavMesh components package (NavMeshPlus: NavMeshModifier, NavMeshSurface2d; not rebuilt here).
// BuildNavMesh declares walkable ground for UnityEngine.AI.NavMesh: every child of an object whose NavMeshModifier
// overrides its area to 0 (Walkable) becomes a walkable rectangle at its position with its scale as size.
using UnityEngine;

namespace NavMeshComponents.Scripts
{
    public class NavMeshModifier : MonoBehaviour
    {
        public bool overrideArea { get; set; }
        public int area { get; set; }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshSurface2d : MonoBehaviour
    {
        public void BuildNavMesh()
        {
            NavMesh.ClearWalkable();
            foreach (var go in GameObject.AllLive())
            {
                if (!go.activeInHierarchy || !go.TryGetComponent(out NavMeshComponents.Scripts.NavMeshModifier modifier)) continue;
                if (!modifier.overrideArea || modifier.area != 0) continue;
                foreach (Transform block in go.transform)
                {
                    NavMesh.AddWalkable(block.position, block.localScale, modifier.area);
                }
            }
        }
    }
}
