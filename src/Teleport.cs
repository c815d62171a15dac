/*
 * When the player enters this trigger, fades the screen out, moves the player to targetPoint while
 * it is covered, fades back in, then ignores further entries for teleportCooldown seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Teleport : MonoBehaviour
{
    [SerializeField] private Transform targetPoint;
    [SerializeField] private float teleportCooldown = 1f;

    private bool canTeleport = true;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!canTeleport) return;

        if (other.TryGetComponent<PlayerInstance>(out var player))
        {
            StartCoroutine(TeleportPlayer(player.transform));
        }
    }

    private IEnumerator TeleportPlayer(Transform player)
    {
        canTeleport = false;
        
        // Yielding the enumerator runs the whole fade inside this coroutine, so the cooldown
        // counts from the end of the fade-in.
        yield return SceneTransition.Instance.FadeAndExecute(() =>
        {
            player.position = targetPoint.position;
        });
        
        yield return new WaitForSeconds(teleportCooldown);
        canTeleport = true;
    }
}
