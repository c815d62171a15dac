/*
 * Adds a speed buff, set up for the player's GameObject, to any PlayerInstance whose collider
 * touches this trigger.
 */
using DevTool;
using UnityEngine;

public class ProjectileWeb : MonoBehaviour
{
    [SerializeField] private ScriptableSpeedBuff speedBuff;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out PlayerInstance player))
        {
            player.BuffableEntity.AddBuff(speedBuff.InitializeBuff(player.gameObject));
        }
    }
}
