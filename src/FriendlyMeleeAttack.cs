/*
 * Player melee hit. It finds up to penetrationCount colliders within radiusAttack of the point and
 * damages each one that has IDamage as a sword hit. A collider without IDamage that is an enemy
 * projectile is destroyed instead.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Friendly Melee Attack", menuName = "Attack Type/Friendly/Melee Attack")]
public class FriendlyMeleeAttack : DoDamage
{
    [SerializeField]
    private float radiusAttack;
    
    [SerializeField]
    private LayerMask targetMask;

    [SerializeField]
    private Enum.DamageTypeEnum damageType;
    
    public override void Damage(float damage, Transform point, Vector2 target = default)
    {
        // The buffer size caps the targets: with penetrationCount 1, only one collider is hit even
        // if several overlap. Unfilled slots stay null, which is why the loop checks for null.
        var targets = new Collider2D[penetrationCount];
        var enemyCount = Physics2D.OverlapCircleNonAlloc(point.position, radiusAttack, targets, targetMask);
        if (enemyCount == 0)
            return;

        foreach (var enemy in targets)
        {
            if(enemy == null)
                continue;
            
            var damageable = enemy.gameObject.GetComponent<IDamage>();
            if (damageable != null)
            {
                damageable.Damage(damage, damageType, Enum.WeaponTypeEnum.Sword);
                continue;
            }
            
            if (enemy.TryGetComponent<ProjectileEnemy>(out var enemyProjectile))
            {
                enemyProjectile.DestroyProjectile();
            }
        }
    }
}
