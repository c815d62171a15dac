using System.Collections.Generic;
using Enum;
using UnityEngine;

/// <summary>
/// Plays sound effects by type: 2D ones through one source, positional ones through a pool of
/// FxAudioSource that return to the pool when they switch off.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    [Header("Библиотека звуков")]
    [SerializeField] private SoundLibrary soundLibrary;

    [Header("Источники звука")]
    [SerializeField] private AudioSource source2D;
    [SerializeField] private AudioSource source3DSettings;
    [SerializeField] private FxAudioSource fxAudioSourcePrefab;
    [SerializeField, Range(0f, 1f)] private float volume = 1f;

    private readonly List<FxAudioSource> fxPool = new List<FxAudioSource>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A type with no clip in the library plays nothing.
    /// </summary>
    public void PlaySound2D(SoundTypeEnum soundType)
    {
        var clip = soundLibrary.GetClipFromName(soundType);
        if (clip == null) return;
        source2D.PlayOneShot(clip, volume);
    }

    public void PlaySound3D(SoundTypeEnum soundType, Vector2 position)
    {
        var clip = soundLibrary.GetClipFromName(soundType);
        if (clip == null) return;
        GetFxAudioSource().PlayClipAtPoint(clip, position, volume);
    }

    /// <summary>
    /// Reuses a switched-off source, or adds a new one to the pool.
    /// </summary>
    private FxAudioSource GetFxAudioSource()
    {
        foreach (var fxAudioSource in fxPool)
        {
            if (!fxAudioSource.gameObject.activeSelf)
            {
                fxAudioSource.gameObject.SetActive(true);
                return fxAudioSource;
            }
        }

        var newSource = Instantiate(fxAudioSourcePrefab, transform);
        newSource.Init(source3DSettings);
        fxPool.Add(newSource);
        return newSource;
    }
}
