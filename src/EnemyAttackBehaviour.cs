/*
 * Locks an enemy in place while an attack state plays. It calls EnemyCore.Attack once at each
 * normalized time listed in damageTimesNormalized.
 */
using UnityEngine;

public class EnemyAttackBehaviour : StateMachineBehaviour
{
    [Range(0f, 1f)]
    public float[] damageTimesNormalized;
    private bool[] damageApplied;
    private EnemyCore enemyCore;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // With no hit times configured, the behaviour does nothing, not even the movement lock.
        if(damageTimesNormalized == null || damageTimesNormalized.Length == 0)
            return;
        
        enemyCore = animator.GetComponent<EnemyCore>();
        enemyCore.SetCanMove(false);
        
        // One flag per hit time, recreated on every entry so that each hit fires once per entry.
        damageApplied = new bool[damageTimesNormalized.Length];
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(damageTimesNormalized == null || damageTimesNormalized.Length == 0)
            return;
        
        for (var i = 0; i < damageTimesNormalized.Length; i++)
        {
            if (!damageApplied[i] && stateInfo.normalizedTime >= damageTimesNormalized[i])
            {
                damageApplied[i] = true;
                enemyCore.Attack();
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Null when no entry has set it, for example when the hit times are empty.
        if (enemyCore == null)
            return;

        enemyCore.SetCanMove(true);
    }
}
