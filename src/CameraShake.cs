/*
 * A singleton that shakes a Cinemachine virtual camera by setting its Perlin noise gains to one of
 * three presets for a short time. Shake stops any running shake coroutine before starting a new
 * one, and Update zeroes the gains while time is paused.
 */
using Cinemachine;
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance;

    [SerializeField] private CinemachineVirtualCamera vcam;
    private CinemachineBasicMultiChannelPerlin noise;

    private Coroutine currentShake;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // A second instance removes itself so Instance keeps pointing at the first.
            Destroy(gameObject);
        }

        noise = vcam.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
    }

    private void Update()
    {
        if (Time.timeScale == 0f)
        {
            noise.m_AmplitudeGain = 0f;
            noise.m_FrequencyGain = 0f;
        }
    }

    public void Shake(Enum.ShakeType shakeType)
    {
        float amplitude = 0f;
        float frequency = 0f;
        float duration = 0f;

        // An unlisted type leaves all three values at zero, which only cancels a running shake.
        switch (shakeType)
        {
            case Enum.ShakeType.ShortLight:
                amplitude = 0.3f;
                frequency = 1.1f;
                duration = 0.18f;
                break;
            case Enum.ShakeType.ShortStrong:
                amplitude = 1.2f;
                frequency = 2f;
                duration = 0.22f;
                break;
            case Enum.ShakeType.LongMedium:
                amplitude = 0.7f;
                frequency = 1.5f;
                duration = 0.6f;
                break;
        }

        if (currentShake != null)
        {
            // Without this the older routine would zero the gains partway through the new shake.
            StopCoroutine(currentShake);
        }

        currentShake = StartCoroutine(ShakeRoutine(amplitude, frequency, duration));
    }

    private IEnumerator ShakeRoutine(float amplitude, float frequency, float duration)
    {
        noise.m_AmplitudeGain = amplitude;
        noise.m_FrequencyGain = frequency;

        // WaitForSeconds runs on scaled time, so the end of the shake also waits out a pause.
        yield return new WaitForSeconds(duration);

        noise.m_AmplitudeGain = 0f;
        noise.m_FrequencyGain = 0f;
        currentShake = null;
    }
}
