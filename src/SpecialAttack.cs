using UnityEngine;

/// <summary>
/// Enemy ability on a cooldown; subclasses spawn their effect and then call base.Ability, which
/// starts the cooldown.
/// </summary>
public abstract class SpecialAttack : MonoBehaviour
{
    [Header("Перезарядка")]
    [SerializeField] private float cooldown;

    private float nextAttackTime;

    public bool IsReadyAttack()
    {
        return Time.time >= nextAttackTime;
    }

    public virtual void Ability(Vector2 target)
    {
        nextAttackTime = Time.time + cooldown;
    }
}
