/*
 * Defines the attack kinds and the abstract damage asset, whose subclasses implement Damage from a
 * point with an optional target position.
 */
using UnityEngine;

public enum AttackType
{
    none,
    melee,
    range,
    Hand,
    Sword,
    Bow,
    Magic,
}

public abstract class DoDamage : ScriptableObject
{
    [SerializeField]
    protected AttackType weaponType;
    
    [SerializeField]
    protected int damage;
    
    [SerializeField]
    protected float attackSpeed;
    
    [SerializeField]
    protected int manaCast;
    
    /// <summary>
    /// The melee subclasses use this as their overlap buffer size, so it caps how many colliders
    /// one hit reaches.
    /// </summary>
    [SerializeField]
    protected int penetrationCount = 1;
     
    public AttackType WeaponType => weaponType;

    public int BaseDamage => damage;

    public float AttackSpeed => attackSpeed;

    public int ManaCast => manaCast;
    
    public abstract void Damage(float damage, Transform point, Vector2 target = default);
}
