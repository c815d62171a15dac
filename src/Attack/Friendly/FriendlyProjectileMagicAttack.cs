/*
 * Attack asset whose Damage spawns the friendly projectile prefab at the point's position with no
 * rotation, then hands it the damage amount and that same point through Init.
 */
using UnityEngine;

namespace Attack.Friendly
{
    [CreateAssetMenu(fileName = "New Friendly Magic Attack", menuName = "Attack Type/Friendly/Magic Projectile Attack")]
    public class FriendlyProjectileMagicAttack : DoDamage
    {
        [SerializeField] private FriendlyProjectile projectilePrefab;
        public override void Damage(float damage, Transform point, Vector2 target = default)
        {
            var friendlyMagic = Instantiate(projectilePrefab, point.position, Quaternion.identity);
            friendlyMagic.Init(damage, point);
        }
    }
}
