/*
 * Thin wrapper that sets the player's Animator parameters; each method writes one parameter, using
 * ids hashed once from the parameter names.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    /// <summary>
    /// The hashes are static, so they are computed once per type; each string must match a
    /// parameter name in the Animator controller exactly, or the Set calls reach no parameter.
    /// </summary>
    private static readonly int DodgeTrigger = Animator.StringToHash("Dodge");

    private static readonly int PlayerShoot = Animator.StringToHash("isShoot");

    private static readonly int PlayerAttack = Animator.StringToHash("isAttack");

    private static readonly int PlayerDead = Animator.StringToHash("isDead");

    private static readonly int Speed = Animator.StringToHash("Speed");

    private static readonly int PlayerStun = Animator.StringToHash("isStun");

    private static readonly int HurtAnimation = Animator.StringToHash("Hurt");

    private static readonly int AttackSpeedAnimation = Animator.StringToHash("AttackSpeed");

    private static readonly int MoveSpeedMultiplierAnimation = Animator.StringToHash("MoveSpeedMultiplier");

    private static readonly int IsMagicAnimation = Animator.StringToHash("isMagic");
    
    private void Start()
    {
        // Sets the frame rate target for the whole application, not just this animator, each time
        // a PlayerAnimator starts.
        Application.targetFrameRate = 0;
    }

    public void SetAttackSpeed(float animationSpeed)
    {
        animator.SetFloat(AttackSpeedAnimation, animationSpeed);
    }

    public void SetMoveSpeedMultiplier(float moveSpeed)
    {
        animator.SetFloat(MoveSpeedMultiplierAnimation, moveSpeed);
    }

    /// <summary>
    /// Stun and death are bools that stay set until cleared, while attack, shoot, hurt, dodge and
    /// spell casting are triggers that fire once.
    /// </summary>
    public void StunAnimation(bool value)
    {
        animator.SetBool(PlayerStun, value);
    }

    public void DeadAnimation()
    {
        animator.SetBool(PlayerDead, true);
    }

    public void RespawnAnimation()
    {
        animator.SetBool(PlayerDead, false);
    }

    public void CastSpellAnimation()
    {
        animator.SetTrigger(IsMagicAnimation);
    }

    public void ShootAnimation()
    {
        animator.SetTrigger(PlayerShoot);
    }

    public void Hurt()
    {
        animator.SetTrigger(HurtAnimation);
    }

    public void AttackAnimation()
    {
        animator.SetTrigger(PlayerAttack);
    }

    public void HorizontalAnimation(float dir)
    {
        animator.SetFloat(Speed, dir);
    }

    public void DodgeAnimation()
    {
        animator.SetTrigger(DodgeTrigger);
    }
}
