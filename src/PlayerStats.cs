/*
 * Holds the player's base stats, attribute points, level and experience, and derives combat and
 * movement values from them as base plus points times a per-point constant. Experience gains level
 * the player up and grant skill points, which UpgradeAbilityPoint spends on attributes. Equipment
 * calls adjust armor and tell the attack component which weapon types are usable, then pick the
 * current attack type. Speed buffs and stun or disarm debuffs are kept here for movement and
 * attack checks. Persistent values go out to and come back from PlayerStatData, with a migration
 * step for old saves.
 */
using System.Collections.Generic;
using System.Linq;
using Buffs;
using Enum;
using Events.Event;
using NewInventorySystem;
using SaveSystem;
using UnityEngine;

public class PlayerStats : MonoBehaviour, ISpeedBuff
{
    [Header("Components")]
    [SerializeField] private PlayerAttack playerAttack;
    
    [Header("Ловкость")]
    [SerializeField] private float moveSpeed;
    
    /*Урон = Сила * 0.025 + урон предмета
    * Сопротивление = Сила * 0.01 + сопротивление предмета
    */
    const float MeleeDamagePerPoint = 0.025f;
    const float MeleeDamageResistencePerPoint = 0.01f;
    
    /*Скорость атаки = Ловкость * 0.02 + скорость атаки предмета
     Шанс крита = Ловкость * 0.01
     */
    const float AttackSpeedPerPoint = 0.02f;
    const float CriticalChancePerPoint = 0.01f;
    /// <summary>
    /// Agility scales base move speed rather than adding to it: base 3 with 10 agility gives 3 *
    /// 1.1 = 3.3.
    /// </summary>
    const float MoveSpeedPerPoint = 0.01f;
    
    [Header("Живучесть")]
    [SerializeField] private float health;
    /*Здоровье = Живучесть * 12 + Здоровье предмета
    * Реген = Живучесть * 0.2 + ...
    */
    const int HealthPerPoint = 12;
    const float HealthRegenerationPerPoint = 0.2f;

    [Header("Интеллект")]
    [SerializeField] private float maxMana;
    /*
     * Урон от магии = Интеллект * 0.025 + мощность волшебства
     * Мана = Интеллект * 9 + мана предметов
     * Реген маны = Интелект * 0.2
     */
    const float MagicDamagePerPoint = 0.025f;
    const int ManaPerPoint = 9;
    const float ManaRegenerationPerPoint = 0.5f;
    
    [Header("Мудрость")]
    [SerializeField] private float magicResistance;
    
    /*
     * Реген маны = Мудрость * 0.5 + ...
     * Мат сопротивл = Мудрость * 0.01 + ....
     */
    const float MagicDamageResistencePerPoint = 0.01f;

    /*
     * урон по рангу = меткость * 0.025 + ...
     * Попадание = Меткость * 0.05 + ...
     * Блокировка удара = Меткость * 0.01 + ...
     */
    const float RangeDamagePerPoint = 0.025f;
    const float AccuracyPerPoint = 0.05f;
    const float BashChancePerPoint = 0.01f;
    
    [Header("Общие характеристики")]
    [SerializeField]
    private int armor;
    [Header("Уровень персонажа")]
    [SerializeField] private int level;
    /// <summary>
    /// Earned at two per level in TakeExperience and spent one at a time by UpgradeAbilityPoint.
    /// </summary>
    [SerializeField] private int freeSkillPoints;

    [SerializeField] private int currentExperience;
    /// <summary>
    /// Experience threshold for the next level; each level-up raises it by 100.
    /// </summary>
    [SerializeField] private int neededExperience;

    [SerializeField] private int strengthPoints;
    [SerializeField] private int agilityPoints;
    [SerializeField] private int vitalityPoints;
    [SerializeField] private int intellectPoints;
    [SerializeField] private int wisdomPoints;
    [SerializeField] private int precisionPoints;
    [Header("Характеристики")]
    [Header("Сила")]
    [SerializeField] private List<float> percentagePhysicsResistanceIncrease = new List<float>();
    [SerializeField] private List<float> percentagePhysicsResistanceDecrease = new List<float>();

    /// <summary>
    /// Additive speed fractions keyed by buff id and summed in CurrentMoveSpeed; one id holds one
    /// value.
    /// </summary>
    private Dictionary<string, float> speedBuffs = new Dictionary<string, float>();
    [SerializeField] private List<float> percentageMagicResistanceIncrease = new List<float>();
    [SerializeField] private List<float> percentageMagicResistanceDecrease = new List<float>();
    
    //Физический урон = Сила*0.025 + урон предмета
    public float MeleeDamage => MeleeDamagePerPoint * strengthPoints;

    //Сопротивление = Сила * 0.01 + сопротивление предмета
    public float PhysicsResistence => MeleeDamageResistencePerPoint * strengthPoints;

    public List<float> PercentagePhysicsResistanceIncrease => percentagePhysicsResistanceIncrease;

    public List<float> PercentagePhysicsResistanceDecrease => percentagePhysicsResistanceDecrease;
    
    //Скорость передвижения = скорость * (1 + 0.01*Ловкость)
    public float TotalMoveSpeed => moveSpeed * (1 + MoveSpeedPerPoint * agilityPoints);
    
    //Скорость атаки = Ловкость*0.02
    public float AttackSpeed => AttackSpeedPerPoint * agilityPoints;
    
    //Шанс крита = Ловкость * 0.01
    public float CriticalChance => CriticalChancePerPoint * agilityPoints;
    
    //Здоровье = Живучесть*12 + Здоровье предмета
    public float TotalHealth => health + HealthPerPoint * vitalityPoints;
    
    //Реген = Живучесть*0.2
    public float TotalHealthRegeneration => HealthRegenerationPerPoint * vitalityPoints;

    //Мана = Интелект*12
    public float MaxMana => maxMana + ManaPerPoint * intellectPoints + 3 * intellectPoints;

    //Урон от заклинания = Интеллект*0.025 + мощь магии
    public float SpellDamage => MagicDamagePerPoint * intellectPoints;
    
    //Сопротивление от магии = Мудрость*0.01
    public float TotalMagicResistance => magicResistance + MagicDamageResistencePerPoint * wisdomPoints;
    
    //Реген маны = Мудрость*0.5
    public float ManaRegeneration => ManaRegenerationPerPoint * wisdomPoints + HealthRegenerationPerPoint * intellectPoints;

    public List<float> PercentageMagicResistanceIncrease => percentageMagicResistanceIncrease;

    public List<float> PercentageMagicResistanceDecrease => percentageMagicResistanceDecrease;
    
    //Урон на дальней дистанции = Меткость*0.025
    public float RangeDamage => RangeDamagePerPoint * precisionPoints;
    
    //Точность с дальнего % = Меткость*0.05
    public float AccuracyPercent => AccuracyPerPoint * precisionPoints;

    //Блокировка удара = Меткость*0.01
    public float BashChance => BashChancePerPoint * precisionPoints;

    //Защита = В снаряжении
    public int TotalArmor => armor;

    /// <summary>
    /// Companion limit, 1 unless set in the inspector or loaded from a save.
    /// </summary>
    [SerializeField] private int maxCountCompanion = 1;
    public int MaxCountCompanion => maxCountCompanion;

    [Header("Events")] 
    [SerializeField] private VoidEvent onNewStatValuesEvent;
    /// <summary>
    /// Raised when experience grows without a level-up; a level-up raises onNewStatValuesEvent
    /// instead.
    /// </summary>
    [SerializeField] private VoidEvent onExperienceUpEvent;
    [SerializeField] private VoidEvent onWeaponChangeEvent;
    
    /// <summary>
    /// Each entry in these lists is one active stun or disarm source, and the effect lasts while
    /// any entry remains.
    /// </summary>
    [Header("Дебаффы")]
    [SerializeField] private List<string> stunDebuff = new List<string>();
    [SerializeField] private List<string> disarmDebuff = new List<string>();

    /// <summary>
    /// Only stun blocks movement; PlayerMovement checks this every frame.
    /// </summary>
    public bool IsWalkable()
    {
        return StunDebuff.Count == 0;
    }

    /// <summary>
    /// Attacks need both lists empty, so disarm blocks attacking but not walking.
    /// </summary>
    public bool IsAttackable()
    {
        return StunDebuff.Count == 0 && DisarmDebuff.Count == 0;
    }
    
    public int StrengthPoints => strengthPoints;

    public int AgilityPoints => agilityPoints;

    public int VitalityPoints => vitalityPoints;

    public int IntellectPoints => intellectPoints;

    public int WisdomPoints => wisdomPoints;

    public int PrecisionPoints => precisionPoints;

    public int Level => level;

    public int CurrentExperience => currentExperience;

    public int NeededExperience => neededExperience;

    public int FreeSkillPoints => freeSkillPoints;

    public List<string> StunDebuff => stunDebuff;

    public List<string> DisarmDebuff => disarmDebuff;

    /// <summary>
    /// Adds one point to the chosen attribute, spending a free point unless isForce is set, which
    /// neither needs nor uses free points.
    /// </summary>
    public void UpgradeAbilityPoint(SkillPointType skillPointType, bool isForce = false)
    {
        if (freeSkillPoints <= 0 && !isForce)
        {
            return;
        }

        if (!isForce)
        {
            freeSkillPoints--;    
        }
        
        switch (skillPointType)
        {
            case SkillPointType.Strength:
                strengthPoints += 1;
                break;
            case SkillPointType.Agility:
                agilityPoints += 1;
                break;
            case SkillPointType.Vitality:
                vitalityPoints += 1;
                break;
            case SkillPointType.Intellect:
                intellectPoints += 1;
                break;
            case SkillPointType.Wisdom:
                wisdomPoints += 1;
                break;
            case SkillPointType.Precision:
                precisionPoints += 1;
                break;
        }
    }

    /// <summary>
    /// Buffs add up before multiplying: total speed 3.3 with buffs 0.2 and 0.3 gives 3.3 * 1.5 =
    /// 4.95. With no buffs the sum is 0 and the total speed is returned as is.
    /// </summary>
    public float CurrentMoveSpeed()
    {
        return TotalMoveSpeed * (1 + speedBuffs.Values.Sum());
    }

    /// <summary>
    /// Adding again with the same id replaces the earlier value rather than stacking.
    /// </summary>
    public void AddSpeedBuff(string guid, float speedIncrease)
    {
        speedBuffs[guid] = speedIncrease;
    }

    /// <summary>
    /// Unknown ids are ignored.
    /// </summary>
    public void DeleteSpeedBuff(string guid)
    {
        if (speedBuffs.ContainsKey(guid))
            speedBuffs.Remove(guid);
    }

    public void TakeExperience(int exp)
    {
        currentExperience += exp;
        // At level 100 experience is pinned to the threshold and nothing else changes, so no
        // level-up or event follows.
        if (level == 100)
        {
            currentExperience = neededExperience;
            return;
        }

        if (currentExperience < neededExperience)
        {
            onExperienceUpEvent.Raise();
            return;
        }

        // Only one level is gained per call, whatever the surplus. Example: 250 of 300 plus 120
        // gives 370, so the level rises, two points are added, 70 carries over and the threshold
        // becomes 400.
        level += 1;
        freeSkillPoints += 2;
        // An exact hit, 300 of 300, leaves 0, the same result the subtraction would give.
        if (currentExperience > neededExperience)
        {
            currentExperience -= neededExperience;
        }
        else
        {
            currentExperience = 0;
        }

        // The carry-over above must use the old threshold, so the new one is set only after it.
        neededExperience = NextNeededExperience();
        onNewStatValuesEvent.Raise();
    }

    /// <summary>
    /// Armor is kept as a running total, so each equip here must be matched by UpdateArmorStatMinus
    /// with the same item on unequip.
    /// </summary>
    public void UpdateArmorStat(ArmorItem armorItem)
    {
        armor += armorItem.Armor;
        onNewStatValuesEvent.Raise();
    }

    /// <summary>
    /// Registers the weapon type as usable, hands the item to the attack component, then lets
    /// UpdateAttackType choose the active type.
    /// </summary>
    public void UpdateDoDamage(WeaponInventoryType weaponInventoryType, WeaponItem weaponItem)
    {
        playerAttack.AccessedAttackTypes.Add(weaponInventoryType);
        playerAttack.UpdateDoDamageByWeaponInventoryType(weaponInventoryType, weaponItem);
        UpdateAttackType();
    }
    
    /// <summary>
    /// Reverse of UpdateDoDamage; the attack type is chosen again because the current one may be
    /// gone.
    /// </summary>
    public void RemoveDoDamage(WeaponInventoryType weaponInventoryType)
    {
        playerAttack.AccessedAttackTypes.Remove(weaponInventoryType);
        playerAttack.RemoveDoDamageByWeaponInventoryType(weaponInventoryType);
        UpdateAttackType();
    }

    public void UpdateArmorStatMinus(ArmorItem armorItem)
    {
        armor -= armorItem.Armor;
        onNewStatValuesEvent.Raise();
    }

    private int NextNeededExperience()
    {
        return neededExperience + 100;
    }

    /// <summary>
    /// Picks the active attack type after weapon changes and always raises onWeaponChangeEvent.
    /// </summary>
    private void UpdateAttackType()
    {
        // Bare hands switch to the first usable weapon type as soon as one exists.
        if (playerAttack.GetAttackTypeByCurrentWeapon() == AttackType.Hand && playerAttack.AccessedAttackTypes.Count > 0)
        {
            playerAttack.ChangeAttackType(playerAttack.AccessedAttackTypes[0]);
        }
        else if(!playerAttack.AccessedAttackTypes.Contains(playerAttack.CurrentWeaponType))
        {
            // The current type is no longer usable, so this falls back to the first remaining
            // type, or to Empty when none is left.
            if (playerAttack.AccessedAttackTypes.Count > 0)
            {
                playerAttack.ChangeAttackType(playerAttack.AccessedAttackTypes[0]);
            }
            else
            {
                playerAttack.ChangeAttackType(WeaponInventoryType.Empty);
            }    
        }

        onWeaponChangeEvent.Raise();
    }

    /// <summary>
    /// Clearing both lists on death lets the player move and attack again afterwards.
    /// </summary>
    public void OnDead()
    {
        disarmDebuff.Clear();
        stunDebuff.Clear();
    }

    /// <summary>
    /// Base values, points, progression and magic resistance percentages go into the save, and
    /// derived stats are recomputed from them on load.
    /// </summary>
    public PlayerStatData MakePlayerStatDataSave()
    {
        return new PlayerStatData
        {
            baseMoveSpeed = moveSpeed,
            baseMagicResistance = magicResistance,
            percentageMagicResistanceIncrease = percentageMagicResistanceIncrease,
            percentageMagicResistanceDecrease = percentageMagicResistanceDecrease,
            baseArmor = armor,
            baseHealth = health,
            level = level,
            freeSkillPoints = freeSkillPoints,
            currentExperience = currentExperience,
            neededExperience = neededExperience,
            maxCountCompanion = maxCountCompanion,
            strengthPoints = strengthPoints,
            agilityPoints = agilityPoints,
            vitalityPoints = vitalityPoints,
            intellectPoints = intellectPoints,
            wisdomPoints = wisdomPoints,
            precisionPoints = precisionPoints
        };
    }

    public void LoadFromPlayerStatData(PlayerStatData playerStatData, int version)
    {
        moveSpeed = playerStatData.baseMoveSpeed;
        magicResistance = playerStatData.baseMagicResistance;
        percentageMagicResistanceIncrease = playerStatData.percentageMagicResistanceIncrease;
        percentageMagicResistanceDecrease = playerStatData.percentageMagicResistanceDecrease;
        armor = playerStatData.baseArmor;
        health = playerStatData.baseHealth;
        level = playerStatData.level;
        freeSkillPoints = playerStatData.freeSkillPoints;
        currentExperience = playerStatData.currentExperience;
        neededExperience = playerStatData.neededExperience;
        maxCountCompanion = playerStatData.maxCountCompanion;
        strengthPoints = playerStatData.strengthPoints;
        agilityPoints = playerStatData.agilityPoints;
        vitalityPoints = playerStatData.vitalityPoints;
        intellectPoints = playerStatData.intellectPoints;
        wisdomPoints = playerStatData.wisdomPoints;
        precisionPoints = playerStatData.precisionPoints;
        
        // Migration runs after all fields are set because it reads the loaded level.
        MigrationSave(version);
    }

    private void MigrationSave(int version)
    {
        if (version == 1)
        {
            // Version 1 saves get their free points recomputed as two per level, e.g. level 5
            // gives 10, replacing the saved value.
            freeSkillPoints = level * 2;
        }
    }
}
