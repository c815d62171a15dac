/*
 * Shows a health value as a filled image with an optional number label.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using Image = UnityEngine.UI.Image;

public class HealthBar : MonoBehaviour
{
    [SerializeField] private GameObject healthBar;

    private float _maxHp;
    
    [SerializeField] private Image bar;
    [SerializeField] private TextMeshProUGUI barText;

    /// <summary>
    /// This must run before ChangeBar, which divides by the stored maximum. The label is optional,
    /// and both methods skip it when barText is null.
    /// </summary>
    public void Init(float maxHp)
    {
        _maxHp = maxHp;
        bar.fillAmount = 1;
        if (barText != null)
        {
            // Invariant culture keeps the decimal separator a dot whatever the player's locale is.
            barText.text = maxHp.ToString(CultureInfo.InvariantCulture);
        }
    }
    
    /// <summary>
    /// Обновление бара
    /// </summary>
    /// <param name="currentHp">Текущее здоровье</param>
    public void ChangeBar(float currentHp)
    {
        if (barText != null)
        {
            barText.text = currentHp.ToString(CultureInfo.InvariantCulture);
        }
        // The fill is the current share of the maximum; for example, 30 of 120 gives 0.25.
        bar.fillAmount = currentHp / _maxHp;
    }

    public void Active()
    {
        healthBar.SetActive(true);
    }
    
    public void Hide()
    {
        healthBar.SetActive(false);
    }
}
