/*
 * Marks the generated level's Floor, Walls and Collideable tilemaps for 2D navigation, then builds
 * a NavMesh from an instantiated surface prefab and raises onNavMeshReadyEvent. The modifiers and
 * the Walls layer are set before BuildNavMesh so the build sees them. The event comes last so
 * listeners find a finished mesh.
 */
using DevTool;
using Edgar.Unity;
using Events.Event;
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(menuName = "PostProcess/NavMeshPostProcess", fileName = "NavMeshPostProcess")]
public class NavMeshPostProcess : DungeonGeneratorPostProcessingGrid2D
{
    public NavMeshSurface2d Surface2D;

    [SerializeField] private VoidEvent onNavMeshReadyEvent;

    public override void Run(DungeonGeneratorLevelGrid2D level)
    {
        foreach (Transform child in GameObject.Find("Generated Level").transform.Find("Tilemaps").transform)
        {
            if (child.name == "Floor" || child.name == "Walls" || child.name == "Collideable")
            {
                var modifier = child.gameObject.AddComponent<NavMeshComponents.Scripts.NavMeshModifier>();
                modifier.overrideArea = true;
                // Floor gets area 0 and the other two get area 1, which in Unity's default area
                // list are Walkable and Not Walkable.
                modifier.area = child.name == "Floor" ? 0 : 1;
                if (child.name == "Walls")
                {
                    child.gameObject.layer = LayerMask.NameToLayer("Obstacles");
                }
            }
        }


        var surface = Instantiate(Surface2D, new Vector2(0, 0), Quaternion.identity);
        surface.transform.Rotate(-90, 0, 0);
        surface.BuildNavMesh();

        onNavMeshReadyEvent.Raise();
    }
}
