using UnityEngine;

/// <summary>
/// Enemy health pool; starts full and shows every change on its health bar.
/// </summary>
public class UnitEnemy : MonoBehaviour
{
    [Header("Здоровье")]
    [SerializeField] private float healthPoint;
    [SerializeField] private HealthBar healthBar;

    private float currentHealthPoint;

    public HealthBar HealthBar => healthBar;

    private void Start()
    {
        currentHealthPoint = healthPoint;
        healthBar.Init(healthPoint);
    }

    /// <summary>
    /// True only for the hit that takes health to zero or less; hits on a dead enemy are not lethal.
    /// </summary>
    public bool TakeDamage(float damage)
    {
        if (currentHealthPoint <= 0) return false;
        currentHealthPoint -= damage;
        healthBar.ChangeBar(currentHealthPoint);
        return currentHealthPoint <= 0;
    }
}
