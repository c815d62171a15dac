using System.Collections;
using UnityEngine;

/// <summary>
/// Pooled positional sound. It plays one clip at a point and then turns itself off.
/// </summary>
public class FxAudioSource : MonoBehaviour
{
    /// <summary>
    /// Компонент Audio Source (для проигрывания звуков FX).
    /// </summary>
    [SerializeField]
    private AudioSource audioSource;

    /// <summary>
    /// Copies distance falloff settings from a template source.
    /// </summary>
    public void Init(AudioSource template)
    {
        audioSource.minDistance = template.minDistance;
        audioSource.maxDistance = template.maxDistance;
        audioSource.rolloffMode = template.rolloffMode;
    }

    /// <summary>
    /// Метод для воспроизведения звукового clip-a в указанной координате scene-ы.
    /// </summary>
    public void PlayClipAtPoint(AudioClip clip, Vector2 position, float volume)
    {
        gameObject.transform.position = position;
        audioSource.clip = clip;
        // Full 3D blend, so the sound fades with distance from the position.
        audioSource.spatialBlend = 1f;
        audioSource.volume = volume;
        audioSource.Play();
        // The wait is scaled by timeScale, and a near-zero scale is raised to 0.01. For a 2-second
        // clip at scale 0.5, the wait is 1 second.
        StartCoroutine(StopPlaying(clip.length * (Time.timeScale < 0.01f ? .010f : Time.timeScale)));
    }
    
    /// <summary>
    /// Приостанавливает воспроизведение клипа. Так как управление pool-ом обджектов идёт в этом методе.
    /// </summary>
    private IEnumerator StopPlaying(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Disabling the object returns it to the pool.
        gameObject.SetActive(false);
    }
}
