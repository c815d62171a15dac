/*
 * Adds a damage-over-time buff, set up for the player's GameObject, whenever a PlayerInstance
 * collider touches this trigger. The projectile itself is not removed here.
 */
using DevTool;
using UnityEngine;

public class ProjectileFireBall : MonoBehaviour
{
    [SerializeField] private ScriptableDamageOverTimeBuff damageOverTimeBuff;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out PlayerInstance player))
        {
            player.BuffableEntity.AddBuff(damageOverTimeBuff.InitializeBuff(player.gameObject));
        }
    }
}
