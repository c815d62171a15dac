using System.Collections.Generic;
using System.Linq;
using Enum;
using UnityEngine;

public class FriendlyProjectile : MonoBehaviour
{
    [SerializeField] private DamageTypeEnum damageType;
    [SerializeField] private WeaponTypeEnum weaponType;
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private ParticleSystem particle;

    [SerializeField] private List<ScriptableBuff> buffs = new List<ScriptableBuff>();

    private float baseDamage;

    /// <summary>
    /// The impulse of 5 along point's right axis is applied once. After that, flight depends on the
    /// Rigidbody2D alone.
    /// </summary>
    public void Init(float damage, Transform point)
    {
        baseDamage = damage;
        transform.rotation = point.rotation;
        Vector2 direction = point.right;
        rb.AddForce(direction * 5, ForceMode2D.Impulse);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Any trigger contact destroys the projectile, including colliders without IDamage.
        if (col.gameObject.TryGetComponent(out IDamage damage))
        {
            // Without buffs the shorter overload is used. Otherwise each buff is instanced fresh
            // for the struck object on every hit.
            if (buffs.Count == 0)
            {
                damage.Damage(baseDamage, damageType, weaponType);
            }
            else
            {
                damage.Damage(baseDamage, damageType, weaponType,buffs.Select(buff => buff.InitializeBuff(col.gameObject)).ToList());
            }
        }

        DestroyProjectile();
    }

    /// <summary>
    /// The particle effect plays at the projectile's position before it is destroyed; every shot
    /// spawns a new projectile.
    /// </summary>
    public void DestroyProjectile()
    {
        if (particle != null)
        {
            ParticleSystemManager.Play(particle, transform);
        }

        Destroy(gameObject);
    }
}
