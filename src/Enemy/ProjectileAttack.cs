/*
 * Special attack that, when ready, launches one randomly chosen projectile prefab from launchPoint
 * toward the target. It then runs the base Ability.
 */
using UnityEngine;

namespace Enemy
{
    public class ProjectileAttack : SpecialAttack
    {
        [SerializeField] private ProjectilesEnemyAbility[] projectilePrefabs;
        [SerializeField] private Transform launchPoint;

        public override void Ability(Vector2 target)
        {
            if (!IsReadyAttack())
                return;
            // The integer Random.Range excludes its upper bound, so indices 0 to Length - 1 are
            // possible and the array needs at least one prefab.
            var randomIndex = Random.Range(0, projectilePrefabs.Length);
            var projectile = Instantiate(projectilePrefabs[randomIndex],
                launchPoint.position, Quaternion.identity);

            projectile.SetTarget(target);
            base.Ability(target);
        }
    }
}
