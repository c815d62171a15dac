using UnityEngine;

/// <summary>
/// Enemy stats that grow with the player's level.
/// </summary>
public class EnemyStats : MonoBehaviour
{
    [Header("Рост урона")]
    [SerializeField] private float damagePerLevel;

    public float AdditionalDamage { get; private set; }

    /// <summary>
    /// E.g. 0.5 per level against a level 6 player adds 3 to every attack.
    /// </summary>
    public void Calculate()
    {
        AdditionalDamage = damagePerLevel * PlayerInstance.Instance.PlayerStats.Level;
    }
}
