/*
 * Enemy melee hit. It damages up to penetrationCount colliders within radiusAttack that belong to
 * a player or a warrior. If buffs are configured, it also hands over TimedBuffs built from those
 * buff assets.
 */
using System.Collections.Generic;
using System.Linq;
using Quests.BanditsQuest;
using UnityEngine;

[CreateAssetMenu(fileName = "New Enemy Melee Attack", menuName = "Attack Type/Enemy/Melee Attack")]
public class MeleeAttack : DoDamage
{
    [SerializeField]
    private float radiusAttack;

    [SerializeField]
    private LayerMask targetMask;

    [SerializeField]
    private Enum.DamageTypeEnum damageType = Enum.DamageTypeEnum.Physical;

    [SerializeField]
    private List<ScriptableBuff> buffs = new List<ScriptableBuff>();

    public override void Damage(float damage, Transform point, Vector2 target = default)
    {
        // Unfilled buffer slots stay null and are skipped in the loop.
        var targets = new Collider2D[penetrationCount];
        var playerCount = Physics2D.OverlapCircleNonAlloc(point.position, radiusAttack, targets, targetMask);
        if (playerCount == 0)
            return;

        foreach (var player in targets)
        {
            if (player == null)
                continue;

            if (player.TryGetComponent<PlayerInstance>(out var playerInstance))
            {
                // Without buffs, the plain overload is called. Otherwise each buff asset is asked
                // for a TimedBuff bound to this target's GameObject, so every hit target gets its
                // own list.
                if (buffs.Count == 0)
                    playerInstance.PlayerDamage.Damage(damage, damageType);
                else
                    playerInstance.PlayerDamage.Damage(damage, damageType, buffs.Select(buff => buff.InitializeBuff(playerInstance.gameObject)).ToList());

                continue;
            }

            // Reached only when no PlayerInstance was found, so a collider carrying both
            // components is treated as a player.
            if (player.TryGetComponent<WarriorCore>(out var warriorCore))
            {
                if (buffs.Count == 0)
                    warriorCore.Damage(damage, damageType, Enum.WeaponTypeEnum.Sword);
                else
                    warriorCore.Damage(damage, damageType, Enum.WeaponTypeEnum.Sword, buffs.Select(buff => buff.InitializeBuff(warriorCore.gameObject)).ToList());
                continue;
            }
        }
    }
}
