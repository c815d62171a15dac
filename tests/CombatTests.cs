using System;
using System.Collections.Generic;
using System.Linq;
using Attack.Friendly;
using DamagePopup;
using Enum;
using SaveSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
    PlayerInstance hero;

    float Hp => hero.Unit.CurrentHp;
    PlayerStats Stats => hero.PlayerStats;
    Transform Icons => Host.Get<Transform>(hero.GetComponentInChildren<BuffIndicator>(), "rootBuffView");
    static Cinemachine.CinemachineBasicMultiChannelPerlin Noise => GameObject.Find("CameraShake").GetComponent<Cinemachine.CinemachineBasicMultiChannelPerlin>();

    void Start(string savePath = null, Action build = null, params ScriptableBuff[] buffs)
    {
        World.Reset();
        if (savePath != null) Application.persistentDataPath = savePath;
        Host.Build(() =>
        {
            World.Managers();
            Host.Set(GameObject.Find("DataBase").GetComponent<DataBase>(), "allBuffs", buffs.ToList());
            hero = World.Hero();
            Host.Set(hero.Unit, "isRegenerate", false);
            Host.Set(hero.PlayerStats, "wisdomPoints", 0);
            build?.Invoke();
        });
        Host.Frame();
    }

    static void Run(float seconds) => Host.RunFrames((int)Mathf.Round(seconds * 60));

    static T Buff<T>(DurationTypeEnum type, bool stacked, float duration, params (string, object)[] more) where T : ScriptableBuff =>
        World.Asset<T>(more.Concat(new (string, object)[] { ("duration", duration), ("durationType", type), ("isEffectStacked", stacked),
            ("tickRate", 1f), ("isNeedShowBuff", true), ("isNegativeEffect", true), ("debuffIcon", new Sprite(typeof(T).Name)) }).ToArray());

    static string[] Numbers() => World.Tree(DamagePopupManager.Instance.gameObject).Where(g => g.activeSelf)
        .Select(g => g.GetComponent<TextMeshProUGUI>()).Where(t => t != null).Select(t => t.text).ToArray();

    static T Field<T>(Component c, string name) => Host.Get<T>(c, name);

    void Shoot(float damage, ScriptableBuff debuff = null)
    {
        var go = new GameObject("Web", typeof(CircleCollider2D), typeof(ProjectileEnemy));
        go.transform.position = hero.transform.position;
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        var p = go.GetComponent<ProjectileEnemy>();
        p.damage = damage;
        p.deBuff = debuff;
    }

    static void Bomb(Vector2 at, float damage)
    {
        var go = new GameObject("Bomb", typeof(Animator));
        go.transform.position = at;
        World.Add<BombTimer>(go, ("animator", go.GetComponent<Animator>()), ("radiusAttack", 1f), ("damage", damage),
            ("targetMask", (LayerMask)LayerMask.GetMask("Player")), ("timeBeforeExplode", 0.5f));
    }

    static TrainingDummy Dummy(Vector2 at)
    {
        var go = new GameObject("Dummy", typeof(CircleCollider2D), typeof(Animator), typeof(TrainingDummy)) { layer = LayerMask.NameToLayer("Enemy") };
        go.transform.position = at;
        go.GetComponent<CircleCollider2D>().radius = 0.3f;
        World.Wire(go);
        return go.GetComponent<TrainingDummy>();
    }

    static DoDamage Weapon(AttackType type, float attackSpeed = 1f)
    {
        if (type == AttackType.Sword)
            return World.Sword(10, attackSpeed).DoDamage;
        var arrow = World.Prefab("Arrow", typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(FriendlyProjectile));
        arrow.GetComponent<CircleCollider2D>().radius = 0.05f;
        arrow.GetComponent<CircleCollider2D>().isTrigger = true;
        Host.Set(arrow.GetComponent<FriendlyProjectile>(), "damageType", type == AttackType.Magic ? DamageTypeEnum.Magical : DamageTypeEnum.Physical);
        (string, object)[] f = { ("weaponType", type), ("damage", 10), ("attackSpeed", attackSpeed), ("manaCast", 10), ("projectilePrefab", arrow.GetComponent<FriendlyProjectile>()) };
        return type == AttackType.Bow ? World.Asset<FriendlyRangeAttack>(f) : World.Asset<FriendlyProjectileMagicAttack>(f);
    }

    void Arm(DoDamage weapon)
    {
        var attack = hero.PlayerAttack;
        Host.Set(attack, "primaryDoDamage", weapon);
        attack.AccessedAttackTypes.Add(WeaponInventoryType.Primary);
        Host.Set(attack, "currentWeaponType", WeaponInventoryType.Primary);
    }

    static void Aim(Vector2 world) => Host.MoveMouse(Camera.main.WorldToScreenPoint(world));

    // J4: holding the left mouse button swings/shoots/casts; the hit lands on the dummy with the stat-scaled number.
    [Theory]
    [InlineData(AttackType.Sword, 1f, "11", 0, "SwordAttack")]
    [InlineData(AttackType.Bow, 3f, "12", 0, "BowAttack")]
    [InlineData(AttackType.Magic, 3f, "13", 10, "BowAttack")]
    public void Attack_LeftMouseHeld_HitsDummyWithNumber(AttackType type, float dummyX, string shown, int mana, string clip)
    {
        var hits = 0;
        Start(build: () =>
        {
            Host.Set(hero.PlayerStats, "strengthPoints", 4);
            Host.Set(hero.PlayerStats, "precisionPoints", 8);
            Host.Set(hero.PlayerStats, "intellectPoints", 12);
            World.Listen<int>(Dummy(new Vector2(dummyX, 0)).gameObject, "onTakeExpEvent", _ => hits++);
        });
        Arm(Weapon(type));
        var fullMana = hero.Unit.CurrentMana;
        Aim(new Vector2(dummyX, 0));
        Host.PressMouse(0);
        Run(0.9f);
        Assert.Equal(1, hits);
        Assert.Equal(new[] { shown }, Numbers());
        Assert.Equal(fullMana - mana, hero.Unit.CurrentMana);
        Assert.Contains(AudioSource.Log, p => p.clip.name == clip);
    }

    // J4 rule: the attack interval is the weapon's speed shortened by the agility stat, while the button is held.
    [Theory]
    [InlineData(0, 2)]
    [InlineData(25, 3)]
    [InlineData(50, 4)]
    public void Attack_Held_RepeatsAtAttackSpeed(int agility, int expectedHits)
    {
        var hits = 0;
        Start(build: () =>
        {
            Host.Set(hero.PlayerStats, "agilityPoints", agility);
            World.Listen<int>(Dummy(new Vector2(1, 0)).gameObject, "onTakeExpEvent", _ => hits++);
        });
        Arm(Weapon(AttackType.Sword));
        Aim(new Vector2(1, 0));
        Host.PressMouse(0);
        Run(1.9f);
        Assert.Equal(expectedHits, hits);
    }

    // J4 rule: a click with the selected slot's weapon gone does nothing and throws nothing.
    [Fact]
    public void Attack_WithTheSelectedWeaponGone_DoesNothing()
    {
        var hits = 0;
        Start(build: () => World.Listen<int>(Dummy(new Vector2(1, 0)).gameObject, "onTakeExpEvent", _ => hits++));
        Arm(Weapon(AttackType.Sword));
        hero.PlayerAttack.RemoveDoDamageByWeaponInventoryType(WeaponInventoryType.Primary);
        Aim(new Vector2(1, 0));
        Host.PressMouse(0);
        Run(0.9f);
        Assert.Equal(0, hits);
        Assert.DoesNotContain(Host.Logs, l => l.type == LogType.Exception);
    }

    // J4 rule: a spell needs its mana; without it nothing is cast and nothing is spent.
    [Fact]
    public void Magic_WithoutEnoughMana_CastsNothing()
    {
        var hits = 0;
        Start(build: () => World.Listen<int>(Dummy(new Vector2(3, 0)).gameObject, "onTakeExpEvent", _ => hits++));
        Arm(Weapon(AttackType.Magic));
        hero.Unit.UseMana(hero.Unit.CurrentMana - 5);
        Aim(new Vector2(3, 0));
        Host.PressMouse(0);
        Run(1.5f);
        Assert.Equal(0, hits);
        Assert.Equal(5, hero.Unit.CurrentMana);
    }

    // J5: an enemy swing, an enemy projectile and a bomb hurt the hero through armour, with number, shake and sound.
    [Theory]
    [InlineData("melee")]
    [InlineData("projectile")]
    [InlineData("bomb")]
    public void Hero_HitBySource_LosesHpByArmour(string source)
    {
        Start(build: () =>
        {
            Host.Set(hero.PlayerStats, "armor", 10);
            if (source == "melee") World.Enemy(new Vector2(0.5f, 0), minDamage: 40, maxDamage: 40);
        });
        if (source == "projectile") Shoot(40);
        if (source == "bomb") Bomb(new Vector2(0.5f, 0), 40);
        Assert.True(Host.RunUntil(() => Hp < 100, 200));
        Assert.Equal(75, Hp);
        Assert.Equal(new[] { "25" }, Numbers());
        Assert.Equal(0.3f, Noise.m_AmplitudeGain);
        Assert.Contains(AudioSource.Log, p => p.clip.name == Field<SoundTypeEnum>(hero.PlayerDamage, "hurtSound").ToString());
    }

    // J5 rule: armour 0.06a/(1+0.06|a|), magic resistance with its percentage decreases/increases.
    [Theory]
    [InlineData(DamageTypeEnum.Physical, 0, 0f, 0f, 0f, 100)]
    [InlineData(DamageTypeEnum.Physical, 5, 0f, 0f, 0f, 77)]
    [InlineData(DamageTypeEnum.Physical, -10, 0.5f, 0.5f, 0f, 138)]
    [InlineData(DamageTypeEnum.Magical, 10, 0.2f, 0f, 0f, 80)]
    [InlineData(DamageTypeEnum.Magical, 0, 0.2f, 0.5f, 0f, 40)]
    [InlineData(DamageTypeEnum.Magical, 0, 0.2f, 0f, 0.5f, 120)]
    public void Damage_Formulas(DamageTypeEnum type, int armor, float mr, float decrease, float increase, float expected)
    {
        Start(build: () =>
        {
            Host.Set(hero.PlayerStats, "armor", armor);
            Host.Set(hero.PlayerStats, "magicResistance", mr);
            if (decrease > 0) Stats.PercentageMagicResistanceDecrease.Add(decrease);
            if (increase > 0) Stats.PercentageMagicResistanceIncrease.Add(increase);
            Host.Set(hero.PlayerStats, "health", 200f);
        });
        hero.PlayerDamage.Damage(100, type);
        Assert.Equal(260 - expected, Hp);
    }

    // J5 rule: an immunity blocks its own type (All blocks every type), number and all.
    [Theory]
    [InlineData(DamageTypeEnum.Physical, DamageTypeEnum.Physical, 0)]
    [InlineData(DamageTypeEnum.All, DamageTypeEnum.Magical, 0)]
    [InlineData(DamageTypeEnum.Physical, DamageTypeEnum.Magical, 10)]
    public void Immunity_BlocksItsDamageType(DamageTypeEnum immune, DamageTypeEnum hit, float lost)
    {
        Start();
        hero.BuffableEntity.AddBuff(Buff<ScriptableImmunityBuff>(DurationTypeEnum.Refresh, false, 5, ("damageType", immune)).InitializeBuff(hero.gameObject));
        hero.PlayerDamage.Damage(10, hit);
        Assert.Equal(100 - lost, Hp);
        Assert.Equal(lost > 0 ? 1 : 0, Numbers().Length);
    }

    // J7: a projectile's debuff takes effect with its icon (sprite, fill) and ends on time; the percentage share of
    // total health (IsMaxHealth) or of current HP.
    [Theory]
    [InlineData("stun", 1, 0)]
    [InlineData("disarm", 1, 0)]
    [InlineData("slow", 0.5, 1)]
    [InlineData("haste", 1.5, 1)]
    [InlineData("dot", 5, 15)]
    [InlineData("percentMax", 10, 30)]
    [InlineData("percentCurrent", 10, 27)]
    [InlineData("immunity", 0, 10)]
    [InlineData("modifier", 7, 7)]
    public void Debuff_FromProjectile_TakesEffectShowsIconAndEnds(string kind, float during, float after)
    {
        Start();
        const DurationTypeEnum R = DurationTypeEnum.Refresh;
        ScriptableBuff buff = kind switch
        {
            "stun" => Buff<ScriptableStunBuff>(R, false, 3.5f),
            "disarm" => Buff<ScriptableDisarmEffect>(R, false, 3.5f),
            "slow" => Buff<ScriptableSpeedBuff>(R, false, 3.5f, ("speedIncrease", -0.5f)),
            "haste" => Buff<ScriptableSpeedBuff>(R, false, 3.5f, ("speedIncrease", 0.5f)),
            "dot" => Buff<ScriptableDamageOverTimeBuff>(R, false, 3.5f, ("damagePerSeconds", 5)),
            "immunity" => Buff<ScriptableImmunityBuff>(R, false, 3.5f, ("damageType", DamageTypeEnum.Physical)),
            "modifier" => Buff<ScriptableAttackModificatorBuff>(R, false, 3.5f, ("damage", 7)),
            _ => Buff<ScriptablePercentageDamageBuff>(R, false, 3.5f, ("percentDamage", 0.1f), ("isMaxHealth", kind == "percentMax")),
        };
        Func<float> probe = kind switch
        {
            "stun" => () => Stats.IsWalkable() ? 0 : 1,
            "disarm" => () => Stats.IsAttackable() ? 0 : 1,
            "slow" or "haste" => () => Stats.CurrentMoveSpeed() / Stats.TotalMoveSpeed,
            "immunity" => () => { var hp = Hp; hero.PlayerDamage.Damage(10, DamageTypeEnum.Physical); return hp - Hp; },
            _ => () => 100 - Hp,
        };
        Shoot(0, buff);
        Run(1.5f);
        Assert.Equal(during, probe(), 3);
        var view = Assert.Single(Icons.Cast<Transform>()).GetComponent<BuffView>();
        Assert.Same(buff.DebuffIcon, Field<Image>(view, "buffIcon").sprite);
        Assert.Equal(2 / 3.5f, Field<Image>(view, "buffBorder").fillAmount, 1);
        Run(2.5f);
        Assert.Equal(after, probe(), 3);
        Assert.Equal(0, Icons.childCount);
    }

    // J7 rules: re-applying follows DurationType (Nothing keeps the timer, Stacked adds, Refresh restarts) and
    // IsEffectStacked counts stacks; the earlier effect is never left behind; icon and effect end together.
    [Theory]
    [InlineData(DurationTypeEnum.Nothing, false, 2f)]
    [InlineData(DurationTypeEnum.Nothing, true, 2f)]
    [InlineData(DurationTypeEnum.Stacked, true, 4f)]
    [InlineData(DurationTypeEnum.Refresh, false, 3f)]
    [InlineData(DurationTypeEnum.Refresh, true, 3f)]
    public void Stun_Reapplied_FollowsDurationType(DurationTypeEnum type, bool stacked, float endsAt)
    {
        Start();
        var stun = Buff<ScriptableStunBuff>(type, stacked, 2);
        hero.BuffableEntity.AddBuff(stun.InitializeBuff(hero.gameObject));
        Run(1);
        hero.BuffableEntity.AddBuff(stun.InitializeBuff(hero.gameObject));
        Run(endsAt - 1.2f);
        Assert.Single(Stats.StunDebuff);
        var view = Assert.Single(Icons.Cast<Transform>()).GetComponent<BuffView>();
        if (stacked) Assert.Equal("2", Field<TextMeshProUGUI>(view, "effectStacksText").text);
        Run(0.4f);
        Assert.Empty(Stats.StunDebuff);
        Assert.Equal(0, Icons.childCount);
        Assert.False(hero.GetComponent<Animator>().GetBool("isStun"));
    }

    // J7 rule: a stacked attack modifier hits again with damage times stacks.
    [Fact]
    public void AttackModifier_Stacked_HitsByStacks()
    {
        Start();
        var mod = Buff<ScriptableAttackModificatorBuff>(DurationTypeEnum.Refresh, true, 2, ("damage", 7));
        Shoot(0, mod);
        Run(0.2f);
        Shoot(0, mod);
        Run(0.2f);
        Assert.Equal(100 - 7 - 14, Hp);
    }

    // J7/J22: a saved buff comes back with its remaining time (not a fresh full one) and a single icon.
    [Fact]
    public void SavedBuff_LoadsWithRemainingTimeAndOneIcon()
    {
        var stun = Buff<ScriptableStunBuff>(DurationTypeEnum.Refresh, true, 10, ("guidItem", "stun"));
        Start(buffs: stun);
        hero.BuffableEntity.AddBuff(stun.InitializeBuff(hero.gameObject));
        Run(7);
        hero.GetComponent<PlayerSaveSystem>().Save();
        Start(Application.persistentDataPath, null, stun);
        Run(2.7f);
        Assert.False(Stats.IsWalkable());
        var view = Assert.Single(Icons.Cast<Transform>()).GetComponent<BuffView>();
        Assert.Equal("1", Field<TextMeshProUGUI>(view, "effectStacksText").text);
        Run(0.6f);
        Assert.True(Stats.IsWalkable());
    }

    // J32: explosions play at their point through pooled FxAudioSources (reused once done); the hit shakes the
    // camera briefly.
    [Fact]
    public void Bombs_PlayAtTheirPointThroughPool_CameraShakesBriefly()
    {
        Start();
        Bomb(new Vector2(0.5f, 0), 10);
        Bomb(new Vector2(-0.5f, 0), 10);
        Run(0.6f);
        var booms = AudioSource.Log.Where(p => p.clip.name == "BombExplode").Select(p => (Vector2)p.position).ToList();
        Assert.Equal(new[] { new Vector2(0.5f, 0), new Vector2(-0.5f, 0) }, booms);
        Assert.Equal(0.3f, Noise.m_AmplitudeGain);
        Run(0.2f);
        Assert.Equal(0f, Noise.m_AmplitudeGain);
        Assert.Equal(0f, Noise.m_FrequencyGain);
        Run(0.5f);
        Bomb(new Vector2(0, 1), 10);
        Run(0.6f);
        Assert.Equal(3, AudioSource.Log.Count(p => p.clip.name == "BombExplode"));
        Assert.Equal(2, World.Tree(AudioManager.Instance.gameObject).Count(g => g.GetComponent<FxAudioSource>() != null));
    }
}
