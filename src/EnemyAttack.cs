using UnityEngine;

/// <summary>
/// Настройка атаки врага
/// </summary>
public class EnemyAttack : MonoBehaviour
{
  [Header("Настройки атаки")] 
  [SerializeField] private int minDamage;
  [SerializeField] private int maxDamage;
  [SerializeField] private DoDamage contextDoDamage;
  [SerializeField] private Transform attackPoint;

  /// <summary>
  /// Дополнительный урон
  /// </summary>
  private float additionalDamage;

  public void Init(float damageAdditional)
  {
    additionalDamage = damageAdditional;
  }
  
  /// <summary>
  /// Проверяет есть ли возможность атаковать юнита
  /// </summary>
  public void TryDoDamage(Vector2 target)
  {
    // Random.Range with int arguments excludes the upper bound, so adding 1 makes maxDamage
    // reachable; the extra damage is added after rolling.
    contextDoDamage.Damage(Random.Range(minDamage, maxDamage + 1) + additionalDamage, attackPoint, target);
  }
  
}
