/*
 * Enemy projectile that plays its optional particle effect and deactivates its GameObject on
 * trigger contact with a collider carrying an Obstacle component. Other contacts are ignored here.
 */
using Quests;
using UnityEngine;

public class ProjectileEnemy : MonoBehaviour
{
    public float damage;
    public Enum.DamageTypeEnum damageType;
    public ScriptableBuff deBuff;

    public Rigidbody2D rb;
    [SerializeField] private ParticleSystem particle;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.TryGetComponent(out Obstacle obstacle))
        {
            DestroyProjectile();
        }
    }

    public void DestroyProjectile()
    {
        if (particle != null)
        {
            ParticleSystemManager.Play(particle, transform);
        }
        gameObject.SetActive(false);
    }
}
