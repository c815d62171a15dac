/*
 * Special attack that, when ready, spawns the delayed-effect prefab right at the target point and
 * then runs the base Ability. When not ready, nothing spawns and the base is not called.
 */
using UnityEngine;

namespace Enemy
{
    public class InstantSpawnAttack : SpecialAttack
    {
        [SerializeField] private InstantProjectile effectPrefab;

        public override void Ability(Vector2 target)
        {
            if (!IsReadyAttack())
                return;
            Instantiate(effectPrefab, target,
                Quaternion.identity);
            base.Ability(target);
        }
    }
}
