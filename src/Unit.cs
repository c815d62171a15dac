/*
 * Health holder. Start fills health to the maximum, Damage subtracts and reports death, Heal adds
 * but caps at the maximum, and Restore refills to the maximum.
 */
using UnityEngine;

public class Unit : MonoBehaviour
{
    [SerializeField]
    private float healthPoint;
    [SerializeField]
    private float currentHealthPoint;

    public float HealthPoint => healthPoint;

    public float CurrentHealthPoint => currentHealthPoint;

    private void Start()
    {
        currentHealthPoint = healthPoint;
    }

    public bool Damage(float damage)
    {
        currentHealthPoint -= damage;
        // True once health is zero or below, and health is not clamped. For example, 10 health
        // taking 15 damage reaches -5 and returns true.
        return currentHealthPoint <= 0;
    }

    public void Heal(float heal)
    {
        currentHealthPoint += heal;
        
        if (currentHealthPoint > healthPoint)
        {
            currentHealthPoint = healthPoint;
        }
    }

    public void Restore()
    {
        currentHealthPoint = healthPoint;
    }
}
