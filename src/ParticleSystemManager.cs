using UnityEngine;

/// <summary>
/// Plays particle effects detached from their source, so they outlive a projectile that is switched off.
/// </summary>
public static class ParticleSystemManager
{
    public static void Play(ParticleSystem particle, Transform point)
    {
        var effect = Object.Instantiate(particle, point.position, Quaternion.identity);
        effect.Play();
        Object.Destroy(effect.gameObject, effect.main.duration);
    }
}
