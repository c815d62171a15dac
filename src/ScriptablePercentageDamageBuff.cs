/*
 * Buff asset storing a fraction from 0 to 1, plus a flag that the tooltip ties to max versus
 * current health; InitializeBuff creates a TimedPercentageDamageBuff for the object.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Percentage Damage Buff", menuName = "Buffs/Percentage damage")]
public class ScriptablePercentageDamageBuff : ScriptableBuff
{
    [SerializeField, Range(0f, 1f)]
    private float percentDamage;

    [SerializeField, Tooltip("Если true - урон от макс. здоровья, если false - текущего")]
    private bool isMaxHealth;

    public float PercentDamage => percentDamage;

    public bool IsMaxHealth => isMaxHealth;

    public override TimedBuff InitializeBuff(GameObject obj)
    {
        return new TimedPercentageDamageBuff(this, obj);
    }
}
