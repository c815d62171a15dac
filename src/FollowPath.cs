using UnityEngine;

/// <summary>
/// Walks the villager round its path points in a loop. It stands still while this villager's
/// dialogue is open and walks on once DialogueUI lets the villager go.
/// </summary>
public class FollowPath : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private SpriteRenderer _spriteRenderer;
    [SerializeField]
    private Transform[] path;
    [SerializeField]
    private float speed;
    private float maxDistance = 0.1f;
    private int moveingTo;
    private VillagerType? talkingVillager;

    void Update()
    {
        if (talkingVillager != null)
        {
            if (DialogueManager.Instance.DialogueUI.LockVillager == talkingVillager) return;
            talkingVillager = null;
        }

        Vector3 lastPosition = transform.position;
        transform.position = Vector2.MoveTowards(transform.position, path[moveingTo].position, Time.deltaTime * speed);
        _spriteRenderer.flipX = lastPosition.x > transform.position.x;
        _animator.SetFloat("Speed", (transform.position - lastPosition).normalized.sqrMagnitude);

        // After the last point it heads back to the first one.
        if ((transform.position - path[moveingTo].position).sqrMagnitude < maxDistance * maxDistance)
        {
            moveingTo = (moveingTo + 1) % path.Length;
        }
    }

    public void DialogueStart(VillagerType villagerType)
    {
        talkingVillager = villagerType;
        _animator.SetFloat("Speed", 0);
    }
}
