/*
 * Enemy ranged attack: spawns the projectile at the point, rotates it to face the target and
 * pushes it with an impulse of 5 along the unit direction.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "New Range Attack", menuName = "Attack Type/Enemy/Range Attack")]
public class RangeAttack : DoDamage
{
    [SerializeField]
    private ProjectileEnemy projectileEnemy;

    public override void Damage(float damage, Transform point, Vector2 target = default)
    {
        var position = point.position;
        // If the target equals the point, the direction is zero, so the projectile spawns
        // unrotated and gets no push.
        Vector2 targetDir = (target - (Vector2) position).normalized;
        var spawnedProjectile = Instantiate(projectileEnemy, position, Quaternion.identity);
        spawnedProjectile.damage = damage;
        spawnedProjectile.transform.Rotate(0f, 0f, Mathf.Atan2(targetDir.y, targetDir.x) * Mathf.Rad2Deg);
        spawnedProjectile.rb.AddForce(targetDir * 5, ForceMode2D.Impulse);
    }
}
