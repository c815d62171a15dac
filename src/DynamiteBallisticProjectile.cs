/*
 * Dynamite that, when it lands, starts its attack animation and plays an explosion sound if an
 * AudioManager exists. It then deals physical damage to each PlayerInstance and WarriorCore on
 * colliders within radiusAttack on targetMask.
 */
using System;
using Quests.BanditsQuest;
using UnityEngine;

public class DynamiteBallisticProjectile : BallisticProjectileAbstract
{
    [SerializeField] private Animator animator;

    [SerializeField] private float radiusAttack;
    [SerializeField] private LayerMask targetMask;

    [SerializeField] private float damage;

    protected override void Action()
    {
        animator.SetBool("Attack", true);
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, radiusAttack, targetMask);

        AudioManager.Instance?.PlaySound2D(Enum.SoundTypeEnum.DynamiteExplode);

        foreach (Collider2D col in colliders)
        {
            if (col.TryGetComponent(out PlayerInstance playerInstance))
            {
                playerInstance.PlayerDamage.Damage(damage, Enum.DamageTypeEnum.Physical);
            }
            // This is not an else branch, so a collider with both components takes both hits;
            // warriors get the hit tagged with the sword weapon type.
            if (col.TryGetComponent(out WarriorCore warrior))
            {
                warrior.Damage(damage, Enum.DamageTypeEnum.Physical, Enum.WeaponTypeEnum.Sword);
            }
        }
    }
}
