/*
 * Runs a tooltip panel that follows the mouse each frame. SetText fills the header and content,
 * SetAdditionalStat adds one icon-and-value row per non-zero stat, and ClearStats destroys every
 * row added so far. Rows pile up until ClearStats is called, so callers clear before adding a new
 * set, as Test does.
 */
using System.Collections.Generic;
using System.Text;
using Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour
{
    public TextMeshProUGUI headerField;
    public TextMeshProUGUI contentField;
    [SerializeField] private Transform container;
    
    [SerializeField] private AdditionalStat additionalStatPrefab;
    [SerializeField] private GameObject additionalData;
    /// <summary>
    /// Tracks every row created so ClearStats can destroy them.
    /// </summary>
    [SerializeField] private List<GameObject> statsList = new List<GameObject>();

    [SerializeField] private Vector3 offset;
    
    [Header("Иконки для статов")]
    [SerializeField] private Sprite armorIcon;
    [SerializeField] private Sprite healthIcon;
    [SerializeField] private Sprite healthRegenerationIcon;
    [SerializeField] private Sprite damageIcon;
    [SerializeField] private Sprite attackSpeedIcon;
    [SerializeField] private Sprite magicResistenceIcon;
    [SerializeField] private Sprite moveSpeedIcon;

    [ContextMenu("Test")]
    public void Test()
    {
        ClearStats();
        
        SetAdditionalStat(TooltipDataTypeEnum.Armor, 5, false, false);
        SetAdditionalStat(TooltipDataTypeEnum.MoveSpeed, 4, false, false);
        SetAdditionalStat(TooltipDataTypeEnum.MagicResistence, 0.2f, true, false);
        
        SetText("Снижает физический урон от атак", "Скорость передвижения");
    }
    
    /// <summary>
    /// A null or empty header hides the header field instead of showing a blank line.
    /// </summary>
    public void SetText(string content, string header = "")
    {
        if (string.IsNullOrEmpty(header))
        {
            headerField.gameObject.SetActive(false);
        }
        else
        {
            headerField.gameObject.SetActive(true);
            headerField.text = header;
        }

        contentField.text = content;
    }

    public void SetAdditionalStat(TooltipDataTypeEnum dataType, float value, bool isPercent, bool isPositive)
    {
        // A zero stat adds no row at all.
        if (value == 0) return;
        var stat = Instantiate(additionalStatPrefab, additionalData.transform);
        stat.Icon.sprite = GetIcon(dataType);
        stat.Value.text = GetValue(value, isPercent);
        stat.Value.color = GetColor(value, isPositive);
        statsList.Add(stat.gameObject);
        stat.transform.SetParent(additionalData.transform);
    }

    public void ClearStats()
    {
        foreach (var stat in statsList)
        {
            Destroy(stat);
        }
        statsList.Clear();
    }
    
    private Sprite GetIcon(TooltipDataTypeEnum dataType)
    {
        switch (dataType)
        {
            case TooltipDataTypeEnum.Armor:
                return armorIcon;
            case TooltipDataTypeEnum.Health:
                return healthIcon;
            case TooltipDataTypeEnum.HealthRegeneration:
                return healthRegenerationIcon;
            case TooltipDataTypeEnum.MoveSpeed:
                return moveSpeedIcon;
            case TooltipDataTypeEnum.Damage:
                return damageIcon;
            case TooltipDataTypeEnum.AttackSpeed:
                return attackSpeedIcon;
            case TooltipDataTypeEnum.MagicResistence:
                return magicResistenceIcon;
            default:
                // Types not listed here get the attack speed icon.
                return attackSpeedIcon;
        }
    }

    private Color GetColor(float value, bool isPositive)
    {
        // && binds before ||, so the row is green when value > 0, or when value < 0 and isPositive
        // is set; zero and other negatives are red. For example, -0.1 attack speed with isPositive
        // true shows green.
        if(value > 0 || value < 0 && isPositive)
            return Color.green;
        return Color.red;
    }
    
    private string GetValue(float value, bool isPercent)
    {
        var sb = new StringBuilder();
        // Percent values are fractions: 0.25 becomes "+25%"; negatives get their minus sign from
        // the number itself, so -0.25 becomes "-25%".
        if(isPercent) value *= 100;
        if(value > 0) sb.Append("+");
        
        sb.Append(value);
        if(isPercent) sb.Append("%");
        
        return sb.ToString();
    }
    
    private void Update()
    {
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        // The mouse position is in screen pixels; the offset is added before the cast to Vector2
        // drops z.
        var position = (Vector2)(Input.mousePosition + offset);
        container.position = position;
    }
}
