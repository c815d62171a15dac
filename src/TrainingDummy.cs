/*
 * Practice target that takes hits without tracking health. Each hit shows a damage popup and plays
 * a hit animation by strength. Magic damage raises an event while the HelloMagic task is not
 * completed, and every hit raises 5 experience.
 */
using System.Collections.Generic;
using DamagePopup;
using UnityEngine;

public class TrainingDummy : MonoBehaviour, IDamage
{
    [Header("Components")]
    [SerializeField]
    private Animator animator;

    /// <summary>
    /// The trigger hashes are computed once and shared by all instances, so no string lookup
    /// happens per hit.
    /// </summary>
    private static readonly int Strongly = Animator.StringToHash("Strongly");
    private static readonly int Weakly = Animator.StringToHash("Weakly");
    private static readonly int Medium = Animator.StringToHash("Medium");

    [Header("Events")]
    [SerializeField]
    private Events.Event.IntEvent onTakeExpEvent;
    [SerializeField]
    private Events.Event.VoidEvent onDamageMagicEvent;

    public void Damage(float damage, Enum.DamageTypeEnum damageType, Enum.WeaponTypeEnum weaponType, List<TimedBuff> buffs = null)
    {
        DamagePopupManager.Instance.GetPopup().Setup(damage, Enum.DamageColorEnum.Damage, transform.position);

        // Physical damage picks the animation by amount: up to 20 plays Weakly, above 20 and up to
        // 30 plays Medium, and above 30 plays Strongly. For example, 25 plays Medium. Every other
        // damage type plays Weakly.
        if (damageType == Enum.DamageTypeEnum.Physical)
        {
            if (damage <= 20)
                animator.SetTrigger(Weakly);
            else if (damage <= 30)
                animator.SetTrigger(Medium);
            else
                animator.SetTrigger(Strongly);
        }
        else
            animator.SetTrigger(Weakly);

        if (damageType == Enum.DamageTypeEnum.Magical)
        {
            if (!GameSettings.Instance.IsTaskCompleted(Enum.CompletedTaskEnum.HelloMagic))
            {
                onDamageMagicEvent.Raise();
            }
        }

        // Инициируем событие начисления опыта что выполнен квест
        onTakeExpEvent.Raise(5);
    }
}
