using UnityEngine;
using UnityEngine.AI;

public class BarricadeObject : MonoBehaviour
{
    private static readonly int IsOpen = Animator.StringToHash("isOpen");

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private BoxCollider2D boxCollider;

    [SerializeField]
    private NavMeshObstacle navMeshObstacle;
    
    /// <summary>
    /// The argument, not the method, decides the state; collider and obstacle block only while the
    /// barricade is closed.
    /// </summary>
    public void Open(bool isOpen)
    {
        animator.SetBool(IsOpen, isOpen);
        boxCollider.enabled = !isOpen;
        // The NavMeshObstacle is switched with the collider so pathing follows the same flag.
        navMeshObstacle.enabled = !isOpen;
    }

    /// <summary>
    /// Same body as Open; the passed flag alone decides the result.
    /// </summary>
    public void Close(bool isOpen)
    {
        animator.SetBool(IsOpen, isOpen);
        boxCollider.enabled = !isOpen;
        navMeshObstacle.enabled = !isOpen;
    }
}
