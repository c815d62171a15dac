/*
 * Freezes a WarriorCore during an attack state and restores its movement on exit. It calls Attack
 * once per entry, when normalized time first reaches damageTimeNormalized.
 */
using Quests.BanditsQuest;
using UnityEngine;

public class WarriorCoreAttackBehaviour : StateMachineBehaviour
{
    [Range(0f, 1f)]
    public float damageTimeNormalized = 0.5f;
    private bool damageApplied;
    private WarriorCore warriorCore;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        damageApplied = false;
        // Cached on entry because update and exit both use it, so the WarriorCore must sit on the
        // animator's own object.
        warriorCore = animator.GetComponent<WarriorCore>();
        warriorCore.SetCanMove(false);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!damageApplied && stateInfo.normalizedTime >= damageTimeNormalized)
        {
            warriorCore.Attack();
            damageApplied = true;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        warriorCore.SetCanMove(true);
    }
}
