/*
 * Special attack that, when ready, spawns an enemy projectile at this object's own position and
 * passes it the target through SetTarget. It then runs the base Ability.
 */
using UnityEngine;

namespace Enemy
{
    public class PointToPointAttack : SpecialAttack
    {
        [SerializeField] private ProjectilesEnemyAbility projectilePrefab;

        public override void Ability(Vector2 target)
        {
            if (!IsReadyAttack())
                return;
            var enemyMagic = Instantiate(projectilePrefab, transform.position,
                Quaternion.identity);
            enemyMagic.SetTarget(target);
            base.Ability(target);
        }
    }
}
