/*
 * Triggers PlayerAttack.Attack once per entry into the animator state, on the first update whose
 * normalized time reaches damageTimeNormalized.
 */
using UnityEngine;

public class AttackDamageWindowBehaviour : StateMachineBehaviour
{
    [Range(0f, 1f)]
    public float damageTimeNormalized = 0.5f;
    private bool damageApplied;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Cleared on each entry so a re-entered state can hit again.
        damageApplied = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!damageApplied && stateInfo.normalizedTime >= damageTimeNormalized)
        {
            animator.GetComponent<PlayerAttack>().Attack();
            damageApplied = true;
        }
    }
}
