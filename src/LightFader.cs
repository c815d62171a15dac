/*
 * Fades a 2D light between off and full intensity over fadeDuration seconds and swaps the sprite
 * between lit and unlit. FadeIn or FadeOut sets the start and target intensity and resets the
 * timer. Update then interpolates each frame until time runs out, or, when fading out, until the
 * light is nearly dark and gets disabled. Start switches the light fully on when the day-night
 * cycle reports night.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class LightFader : MonoBehaviour
{
    public Light2D targetLight;
    public float fadeDuration = 1f; // Длительность затухания

    [SerializeField]private SpriteRenderer spriteRenderer;
    [SerializeField] private Sprite lightOn;
    [SerializeField] private Sprite lightOff;

    private float targetIntensity;
    private float initialIntensity;
    private float fadeTimer;

    private bool isFading;
    private bool fadeIn;

    private void Start()
    {
        if (DayNightCycle.Instance != null && DayNightCycle.Instance.IsNight)
        {
            targetLight.enabled = true;
            targetLight.intensity = 1;
            spriteRenderer.sprite = lightOn;
        }
    }
    void Update()
    {
        if(isFading == false)
        {
            return;
        }

        fadeTimer += Time.deltaTime;

        // t goes from 0 to 1 over the fade. For example, with fadeDuration 1 and 0.25 s elapsed, t
        // is 0.25, so a fade-out from 1 gives an intensity of 0.75.
        float t = Mathf.Clamp01(fadeTimer / fadeDuration);

        if (fadeIn == true)
        {
            // A light that was disabled starts from zero, so it does not flash at a stale
            // intensity.
            if (!targetLight.enabled)
            {
                targetLight.enabled = true;
                targetLight.intensity = 0;
                initialIntensity = 0;
            }

            targetLight.intensity = Mathf.Lerp(initialIntensity, targetIntensity, t);
        }
        else
        {
            targetLight.intensity = Mathf.Lerp(initialIntensity, targetIntensity, t);

            // Если освещение полностью выключилось, отключаем Light2D
            if (targetLight.intensity <= 0.01f)
            {
                targetLight.enabled = false;
                isFading = false;
            }
        }

        if (fadeTimer >= fadeDuration)
        {
            isFading = false;
        }
    }

    public void FadeIn()
    {
        // Starting from the current intensity lets a fade-in that interrupts a fade-out carry on
        // smoothly.
        initialIntensity = targetLight.enabled ? targetLight.intensity : 0;
        targetIntensity = 1f;
        fadeTimer = 0f;
        isFading = true;
        fadeIn = true;
        spriteRenderer.sprite = lightOn;
    }

    public void FadeOut()
    {
        initialIntensity = targetLight.enabled ? targetLight.intensity : 1f;
        targetIntensity = 0f;
        fadeTimer = 0f;
        isFading = true;
        fadeIn = false;
        spriteRenderer.sprite = lightOff;
    }
}
