/*
 * Explodes a bomb once after a delay. A coroutine started in Start waits timeBeforeExplode,
 * triggers the attack animation, plays a sound, and damages every player or warrior collider
 * within radiusAttack. It then deactivates the object one second later.
 */
using System.Collections;
using Quests.BanditsQuest;
using UnityEngine;

public class BombTimer : MonoBehaviour
{
    private static readonly int Attack = Animator.StringToHash("Attack");
    
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private float radiusAttack;

    [SerializeField]
    private LayerMask targetMask;
    
    [SerializeField]
    private float damage;

    [SerializeField]
    private float timeBeforeExplode;

    /// <summary>
    /// Must be set before Start runs, because the wait reads the value once when the coroutine
    /// begins and later writes have no effect.
    /// </summary>
    public float TimeBeforeExplode
    {
        set => timeBeforeExplode = value;
    }
    
    void Start()
    {
        StartCoroutine(BombActive());
    }

    IEnumerator BombActive()
    {
        yield return new WaitForSeconds(timeBeforeExplode);
        animator.SetTrigger(Attack);
        
        var attackPlayers = Physics2D.OverlapCircleAll(transform.position, radiusAttack, targetMask);

        // The null-conditional skips the sound when no AudioManager instance exists.
        AudioManager.Instance?.PlaySound3D(Enum.SoundTypeEnum.BombExplode, transform.position);
        
        foreach (Collider2D attackPlayer in attackPlayers)
        {
            // The two checks are independent, so a collider carrying both components takes both
            // hits.
            if (attackPlayer.TryGetComponent<PlayerInstance>(out var player))
                player.PlayerDamage.Damage(damage, Enum.DamageTypeEnum.Physical);

            if (attackPlayer.TryGetComponent<WarriorCore>(out var warrior))
                warrior.Damage(damage, Enum.DamageTypeEnum.Physical, Enum.WeaponTypeEnum.Sword);
        }

        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
}
