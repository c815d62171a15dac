/*
 * Player ranged attack: spawns a FriendlyProjectile at the point and passes it the damage and the
 * point, ignoring the target argument.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Friendly Range Attack", menuName = "Attack Type/Friendly/Range Attack")]
public class FriendlyRangeAttack : DoDamage
{
    [SerializeField]
    private FriendlyProjectile projectilePrefab;
    
    public override void Damage(float damage, Transform point, Vector2 target = default)
    {
        var spawnedProjectile = Instantiate(projectilePrefab, point.position, Quaternion.identity);
        spawnedProjectile.Init(damage, point);
    }
}
