/*
 * Shows the player's stats, health and mana bars, experience, level, coins and skill-point
 * buttons, reading values from PlayerStats and PlayerUnit. Start wires the six upgrade buttons and
 * fills their counters, then runs a full refresh. Each upgrade click goes to PlayerStats first and
 * then refreshes the panel. PlayerUnit calls UpdateGraphics after each health or mana change, and
 * UpdateCoin, UpdateExperience, ShowBars and HideBars are public for other callers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Enum;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Класс хранит в себе визуальное представление характеристик персонажа.
/// </summary>
public class PlayerStatsUI : MonoBehaviour
{
    /// <summary>
    /// The list starts empty and is filled only in Setup, so ChangeStateButtons does nothing if it
    /// runs before Start.
    /// </summary>
    private List<Button> skillPointButtons = new List<Button>();

    [SerializeField] private PlayerStats playerStats;
    [SerializeField] private PlayerUnit playerUnit;
    [SerializeField] private GameObject healthBarContainer;
    #region UIПерсонажа

    #region UIПерсонажа_АТАКА

    [Header("Характеристики")]
    [Header("Сила")]
    [SerializeField] private TextMeshProUGUI meleeDamage;
    [SerializeField] private TextMeshProUGUI physicsResistence;

    #endregion

    #region UIПерсонажа_ЛОВКОСТЬ

    [Header("Ловкость")]
    [SerializeField] private TextMeshProUGUI moveSpeed;
    [SerializeField] private TextMeshProUGUI attackSpeed;
    [SerializeField] private TextMeshProUGUI criticalChance;

    #endregion

    #region UIПерсонажа_Живучесть

    [Header("Живучесть")]
    [SerializeField] private TextMeshProUGUI health;
    [SerializeField] private TextMeshProUGUI healthRegeneration;
    [SerializeField] private Image healthBar;

    #endregion

    #region UIПерсонажа_Интеллект

    [Header("Интеллект")]
    [SerializeField] private TextMeshProUGUI maxMana;
    [SerializeField] private TextMeshProUGUI spellDamage;
    [SerializeField] private Image manaBar;
    [SerializeField] private GameObject manaBarContainer;

    #endregion

    #region UIПерсонажа_Мудрость

    [Header("Мудрость")]
    [SerializeField] private TextMeshProUGUI magicResistance;
    [SerializeField] private TextMeshProUGUI manaRegeneration;

    #endregion

    #region UIПерсонажа_Точность

    [Header("Меткость")]
    [SerializeField] private TextMeshProUGUI rangeDamage;
    [SerializeField] private TextMeshProUGUI angleSpread;
    [SerializeField] private TextMeshProUGUI bashChance;

    #endregion

    #region UIПерсонажа_Остальное

    [Header("Остальное")]
    [SerializeField] private TextMeshProUGUI armor;
    [SerializeField] private TextMeshProUGUI levelText;
    [SerializeField] private Image borderImage;
    [SerializeField] private TextMeshProUGUI coinText;
    [SerializeField] private TextMeshProUGUI expText; 

    #endregion
    #endregion

    #region Прокачка

    [Header("Прокачка")]
    [SerializeField] private Button strengthPoints;
    [SerializeField] private TextMeshProUGUI strengthLevelText;
    [SerializeField] private Button agilityPoints;
    [SerializeField] private TextMeshProUGUI agilityLevelText;
    [SerializeField] private Button vitalityPoints;
    [SerializeField] private TextMeshProUGUI vitalityLevelText;
    [SerializeField] private Button intellectPoints;
    [SerializeField] private TextMeshProUGUI intellectLevelText;
    [SerializeField] private Button wisdomPoints ;
    [SerializeField] private TextMeshProUGUI wisdomLevelText;
    [SerializeField] private Button precisionPoints;
    [SerializeField] private TextMeshProUGUI precisionLevelText;

    #endregion

    /// <summary>
    /// Setup must come first, because UpdateStats reaches ChangeStateButtons through
    /// UpdateExperience and needs the button list that Setup builds.
    /// </summary>
    private void Start()
    {
        Setup();
        UpdateStats();
    }

    private void Setup()
    {
        skillPointButtons = new List<Button>
        {
            strengthPoints, agilityPoints, vitalityPoints, intellectPoints, wisdomPoints, precisionPoints
        };

        // Each lambda captures a fixed skill type, so a click upgrades exactly that stat.
        strengthPoints.onClick.AddListener(() => UpgradeAbilityPoint(Enum.SkillPointType.Strength));
        agilityPoints.onClick.AddListener(() => UpgradeAbilityPoint(Enum.SkillPointType.Agility));
        vitalityPoints.onClick.AddListener(() => UpgradeAbilityPoint(Enum.SkillPointType.Vitality));
        intellectPoints.onClick.AddListener(() => UpgradeAbilityPoint(Enum.SkillPointType.Intellect));
        wisdomPoints.onClick.AddListener(() => UpgradeAbilityPoint(Enum.SkillPointType.Wisdom));
        precisionPoints.onClick.AddListener(() => UpgradeAbilityPoint(Enum.SkillPointType.Precision));

        strengthLevelText.text = playerStats.StrengthPoints.ToString();
        agilityLevelText.text = playerStats.AgilityPoints.ToString();
        vitalityLevelText.text = playerStats.VitalityPoints.ToString();
        intellectLevelText.text = playerStats.IntellectPoints.ToString();
        wisdomLevelText.text = playerStats.WisdomPoints.ToString();
        precisionLevelText.text = playerStats.PrecisionPoints.ToString();
        // The mana bar shows only once at least one intellect point is spent; UpdateStats and
        // ShowBars apply the same rule again.
        manaBarContainer.SetActive(playerStats.IntellectPoints > 0);

        ChangeStateButtons();
    }

    /// <summary>
    /// Order matters here: the vitality, intellect and wisdom updates write health,
    /// healthRegeneration, maxMana and manaRegeneration, and UpdateGraphics then overwrites those
    /// four texts with current/total and +regen forms.
    /// </summary>
    public void UpdateStats()
    {
        UpdateStrengthInfo();
        UpdateAgilityInfo();
        UpdateVitalityInfo();
        UpdateIntellectInfo();
        UpdateWisdomInfo();
        UpdatePrecisionInfo();
        UpdateArmorInfo();
        UpdateExperience();
        UpdateCoin();
        UpdateGraphics();
        manaBarContainer.SetActive(playerStats.IntellectPoints > 0);
    }

    public void UpdateGraphics()
    {
        // The fill is the plain ratio of current to total HP, so 45 of 60 gives 0.75. The text
        // rounds current HP to one decimal, so 44.96 shows as 45/60.
        healthBar.fillAmount = playerUnit.CurrentHp / playerStats.TotalHealth;
        health.text = $"{Math.Round(playerUnit.CurrentHp, 1)}/{playerStats.TotalHealth}";
        healthRegeneration.text = $"+{playerStats.TotalHealthRegeneration}";
        manaBar.fillAmount = playerUnit.CurrentMana / playerStats.MaxMana;
        maxMana.text = $"{Math.Round(playerUnit.CurrentMana, 1)}/{playerStats.MaxMana}";
        manaRegeneration.text = $"+{playerStats.ManaRegeneration}";
    }

    /// <summary>
    /// Stats change first so that the button state, the counter text and the full refresh all read
    /// the new values. All the buttons hide together once FreeSkillPoints reaches zero.
    /// </summary>
    private void UpgradeAbilityPoint(Enum.SkillPointType skillPointType)
    {
        playerStats.UpgradeAbilityPoint(skillPointType);
        ChangeStateButtons();
        UpdateSkillPoints(skillPointType);
        UpdateStats();
    }

    /// <summary>
    /// Refreshes only the counter of the skill just upgraded; Setup fills all six at start.
    /// </summary>
    private void UpdateSkillPoints(Enum.SkillPointType skillPointType)
    {
        switch (skillPointType)
        {
            case Enum.SkillPointType.Strength:
                strengthLevelText.text = playerStats.StrengthPoints.ToString();
                break;
            case Enum.SkillPointType.Agility:
                agilityLevelText.text = playerStats.AgilityPoints.ToString();
                break;
            case Enum.SkillPointType.Vitality:
                vitalityLevelText.text = playerStats.VitalityPoints.ToString();
                break;
            case Enum.SkillPointType.Intellect:
                intellectLevelText.text = playerStats.IntellectPoints.ToString();
                break;
            case Enum.SkillPointType.Wisdom:
                wisdomLevelText.text = playerStats.WisdomPoints.ToString();
                break;
            case Enum.SkillPointType.Precision:
                precisionLevelText.text = playerStats.PrecisionPoints.ToString();
                break;
        }
    }

    #region UI_Обновление_Статы

    private void UpdateStrengthInfo()
    {
        // Fractional stats are shown as percentages, so a MeleeDamage of 0.15 is scaled to 15 and
        // shown as "15 %".
        meleeDamage.text = MakeBeautyString(playerStats.MeleeDamage * 100, "%");
        physicsResistence.text = MakeBeautyString(playerStats.PhysicsResistence * 100f, "%");
    }

    /// <summary>
    /// The coin count comes from the PlayerInstance singleton, not PlayerStats, so that instance
    /// must exist when this is called.
    /// </summary>
    public void UpdateCoin() =>
        coinText.text = MakeBeautyString(PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin);

    public void UpdateExperience()
    {
        // Both counts are cast to float so the ratio keeps its fraction; 30 of 120 experience
        // fills the border to 0.25.
        borderImage.fillAmount = (float)playerStats.CurrentExperience / (float)playerStats.NeededExperience;
        expText.text = $"{playerStats.CurrentExperience}/{playerStats.NeededExperience}";
        // The template passes through LifeLocalization before the level number fills its {0} slot.
        levelText.text = string.Format(LifeLocalization.GetTranslationText("Уровень {0}"), playerStats.Level.ToString());
        // Button visibility is read again here so it follows FreeSkillPoints whenever experience
        // is refreshed.
        ChangeStateButtons();
    }

    public void ShowBars()
    {
        healthBarContainer.SetActive(true);
        // Shows the health bar again but keeps the mana bar hidden while no intellect points are
        // spent.
        manaBarContainer.SetActive(playerStats.IntellectPoints > 0);
    }

    public void HideBars()
    {
        healthBarContainer.SetActive(false);
        manaBarContainer.SetActive(false);
    }

    private void UpdateArmorInfo()
    {
        armor.text = MakeBeautyString(playerStats.TotalArmor);
    }

    private void UpdateAgilityInfo()
    {
        moveSpeed.text = MakeBeautyString(playerStats.TotalMoveSpeed, "м/с");
        attackSpeed.text = MakeBeautyString(playerStats.AttackSpeed * 100, "%");
        criticalChance.text = MakeBeautyString(playerStats.CriticalChance * 100f, "%");
    }

    private void UpdatePrecisionInfo()
    {
        rangeDamage.text = MakeBeautyString(playerStats.RangeDamage * 100f, "%");
        // angleSpread shows AccuracyPercent scaled by 100.
        angleSpread.text = MakeBeautyString(playerStats.AccuracyPercent * 100, "%");
        bashChance.text = MakeBeautyString(playerStats.BashChance * 100f, "%");
    }

    private void UpdateVitalityInfo()
    {
        health.text = MakeBeautyString(playerStats.TotalHealth);
        healthRegeneration.text = MakeBeautyString(playerStats.TotalHealthRegeneration, "/сек");
    }

    private void UpdateIntellectInfo()
    {
        maxMana.text = MakeBeautyString(playerStats.MaxMana);
        spellDamage.text = MakeBeautyString(playerStats.SpellDamage * 100f, "%");
    }

    private void UpdateWisdomInfo()
    {
        manaRegeneration.text = MakeBeautyString(playerStats.ManaRegeneration);
        magicResistance.text = MakeBeautyString(playerStats.TotalMagicResistance * 100f, "%");
    }

    #endregion

    /// <summary>
    /// Rounds to two decimals and always appends a space and then the postfix. So 12.3456 with "%"
    /// gives "12.35 %", and with no postfix the result ends in a space, as in "5 ". Math.Round
    /// rounds midpoints to even by default.
    /// </summary>
    private string MakeBeautyString(float total, string postfix = "")
    {
        StringBuilder sb = new StringBuilder(50);
        sb.Append($"{Math.Round(total, 2)} ");
        sb.Append(postfix);
        return sb.ToString();
    }

    /// <summary>
    /// All six buttons share one rule: they are visible while FreeSkillPoints is above zero and
    /// hidden otherwise, with no per-skill check.
    /// </summary>
    private void ChangeStateButtons()
    {
        foreach (Button button in skillPointButtons)
        {
            button.gameObject.SetActive(playerStats.FreeSkillPoints > 0);
        }
    }
}
