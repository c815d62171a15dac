/*
 * Holds the player's current health and mana, clamps them against the PlayerStats totals and
 * passes every change to PlayerStatsUI.UpdateGraphics. While the player is alive, Update runs a
 * timer that adds health and mana regeneration once every regenUpdateInterval seconds.
 */
using UnityEngine;

public class PlayerUnit : MonoBehaviour
{
    [SerializeField] private PlayerStats playerStats;
    [SerializeField] private PlayerStatsUI playerStatsUI;
    [SerializeField] private PlayerDamage playerDamage;
    [SerializeField] private bool isRegenerate = true;

    [SerializeField] private float currentHealth;
    [SerializeField] private float currentMana;

    public float regenUpdateInterval = 1f;
    /// <summary>
    /// This starts at zero, so the first regeneration tick happens on the first frame that
    /// Regeneration runs.
    /// </summary>
    private float timeleft;

    public float CurrentHp => currentHealth;
    public float CurrentMana => currentMana;

    public void Init(float currentHealthPoint, float currentManaPoint)
    {
        currentHealth = currentHealthPoint;
        currentMana = currentManaPoint;
    }

    private void Update()
    {
        if (playerDamage.IsDead) return;

        // Regeneration runs when isRegenerate is set; when it is cleared, it runs only while
        // health and mana are both already at their maximums.
        if (isRegenerate || (Mathf.Approximately(currentHealth, playerStats.TotalHealth) &&
                             Mathf.Approximately(currentMana, playerStats.MaxMana)))
            Regeneration();
    }

    private void Regeneration()
    {
        timeleft -= Time.deltaTime;

        if (timeleft <= 0.0)
        {
            Heal(playerStats.TotalHealthRegeneration);
            RestoreMana(playerStats.ManaRegeneration);
            playerStatsUI.UpdateGraphics();
            // The timer resets to the full interval instead of adding to the remainder, so frame
            // overshoot is dropped. With an interval of 1 and 0.016 s frames, a tick lands about
            // every 63 frames.
            timeleft = regenUpdateInterval;
        }
    }

    public bool TakeDamage(float dmg)
    {
        // Health has no lower bound here and can go negative; the result is true once health is
        // zero or below.
        currentHealth -= dmg;
        playerStatsUI.UpdateGraphics();
        return currentHealth <= 0;
    }

    public void Heal(float heal)
    {
        currentHealth += heal;
        if (currentHealth > playerStats.TotalHealth) currentHealth = playerStats.TotalHealth;
        playerStatsUI.UpdateGraphics();
    }

    public void Respawn()
    {
        currentHealth = playerStats.TotalHealth;
        currentMana = playerStats.MaxMana;
        playerStatsUI.UpdateGraphics();
    }

    public void UseMana(float mana)
    {
        currentMana -= mana;
        // Mana under 1 snaps to 0, so 10 mana minus 9.5 leaves 0.5, which becomes 0.
        if (currentMana < 1f) currentMana = 0;
        playerStatsUI.UpdateGraphics();
    }

    public void RestoreMana(float mana)
    {
        currentMana += mana;
        if (currentMana > playerStats.MaxMana) currentMana = playerStats.MaxMana;
        playerStatsUI.UpdateGraphics();
    }
}
